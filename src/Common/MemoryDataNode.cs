/*
 * Samples managed and engine memory in megabytes and tracks a 0 to 2 warning level for each value.
 * DataNode pairs one value with its level; MemoryDataNode holds six of them, filled by SetData and
 * updated by Compare against another sample. Its operators combine samples field by field. The
 * order of MemoryDataType must match the fields, because LineGraph indexes its lines and colours
 * by it.
 */
using System;
using UnityEngine;
using UnityEngine.Profiling;

namespace Common
{
	[Serializable]
	public struct DataNode
	{
		/// <summary>
		/// Kept between 0 and 2 by Compare; GetColor throws for any other value.
		/// </summary>
		public int WarningLevel;
		public float Value;

		/// <summary>
		/// Only the level is cleared; Value is kept.
		/// </summary>
		public void ResetWarningLv()
		{
			WarningLevel = 0;
		}

		/// <summary>
		/// previouse Node value - current Node value 
		/// </summary>
		/// <param name="node"></param>
		public void Compare(DataNode node)
		{
			// The level rises by one, capped at 2, when this value exceeds node's by more than 10.
			// It falls by one, floored at 0, when the gap is under 10, including negative gaps,
			// and stays put at exactly 10. Value 120 against 105 gives 15, a step up.
			var difference = Value - node.Value;
			if (10f < difference)
				WarningLevel = Math.Min(2, WarningLevel + 1);
			else if (difference < 10f)
				WarningLevel = Math.Max(0, WarningLevel - 1);
		}

		public Color GetColor()
		{
			if (WarningLevel == 0)
				return Color.white;
			if (WarningLevel == 1)
				return Color.yellow;
			if (WarningLevel == 2)
				return Color.red;
			throw new Exception("AccumulatedWarningLv range must be 0~2");
		}

		private enum WarningLv
		{
			Normal,
			Warning,
			Critical,
		}
	}

	[Serializable]
	public struct MemoryDataNode
	{
		private const float SIZE_KB = 1024f;
		private const float SIZE_MB = 1024f * 1024f;

		public DataNode MonoUsed;
		public DataNode MonoHeap;
		public DataNode TotalAllocatedMemory;
		public DataNode TotalUnusedReservedMemory;
		public DataNode TotalReservedMemory;
		public DataNode UsedHeap;

		/// <summary>
		/// End is not a series but the count that sizes LineGraph's arrays; the series order must
		/// match the point lists LineGraph builds.
		/// </summary>
		public enum MemoryDataType
		{
			MonoUsed,
			MonoHeap,
			TotalAllocatedMemory,
			TotalUnusedReservedMemory,
			TotalReservedMemory,
			UsedHeap,
			End,
		}

		public static Color GetColor(MemoryDataType type)
		{
			switch (type)
			{
				case MemoryDataType.MonoUsed:
					return Color.magenta;
				case MemoryDataType.MonoHeap:
					return Color.yellow;
				case MemoryDataType.TotalAllocatedMemory:
					return Color.blue;
				case MemoryDataType.TotalUnusedReservedMemory:
					return Color.green;
				case MemoryDataType.TotalReservedMemory:
					return Color.red;
				case MemoryDataType.UsedHeap:
					return Color.cyan;
				default:
					return Color.white;
			}
		}

		/// <summary>
		/// All data Node warning level reset to 0
		/// </summary>
		public void ResetWarningLv()
		{
			MonoUsed.ResetWarningLv();
			MonoHeap.ResetWarningLv();
			TotalAllocatedMemory.ResetWarningLv();
			TotalUnusedReservedMemory.ResetWarningLv();
			TotalReservedMemory.ResetWarningLv();
			UsedHeap.ResetWarningLv();
		}

		/// <summary>
		/// Divides each byte count by 1024 * 1024, so values are in megabytes: 52,428,800 bytes
		/// gives 50. GC.GetTotalMemory(false) reads the managed count without forcing a collection,
		/// and warning levels are left as they are.
		/// </summary>
		public void SetData()
		{	
			MonoUsed.Value=GC.GetTotalMemory(false) / SIZE_MB;
			MonoHeap.Value = (float) Profiler.GetMonoHeapSize() / SIZE_MB;
			TotalAllocatedMemory.Value=(float) Profiler.GetTotalAllocatedMemory() / SIZE_MB;
			TotalUnusedReservedMemory.Value = (float) Profiler.GetTotalUnusedReservedMemory() / SIZE_MB;
			TotalReservedMemory.Value = (float) Profiler.GetTotalReservedMemory() / SIZE_MB;
			UsedHeap.Value = (float) Profiler.usedHeapSize / SIZE_MB;
		}

		/// <summary>
		/// Squares every value in place and returns a copy of the result, so the caller's node and
		/// the returned one both hold the squares; warning levels are untouched.
		/// </summary>
		public MemoryDataNode Pow()
		{
			MonoUsed.Value=Mathf.Pow(MonoUsed.Value,2f);
			MonoHeap.Value=Mathf.Pow(MonoHeap.Value,2f);
			TotalAllocatedMemory.Value=Mathf.Pow(TotalAllocatedMemory.Value,2f);
			TotalUnusedReservedMemory.Value=Mathf.Pow(TotalUnusedReservedMemory.Value,2f);
			TotalReservedMemory.Value=Mathf.Pow(TotalReservedMemory.Value,2f);
			UsedHeap.Value=Mathf.Pow(UsedHeap.Value,2f);
			return this;
		}

		/// <summary>
		/// Like Pow, this takes square roots in place and returns a copy.
		/// </summary>
		public MemoryDataNode Sqrt()
		{
			MonoUsed.Value=Mathf.Sqrt(MonoUsed.Value);
			MonoHeap.Value=Mathf.Sqrt(MonoHeap.Value);
			TotalAllocatedMemory.Value=Mathf.Sqrt(TotalAllocatedMemory.Value);
			TotalUnusedReservedMemory.Value=Mathf.Sqrt(TotalUnusedReservedMemory.Value);
			TotalReservedMemory.Value=Mathf.Sqrt(TotalReservedMemory.Value);
			UsedHeap.Value=Mathf.Sqrt(UsedHeap.Value);
			return this;
		}

		/// <summary>
		/// Previouse DataNode value - Current DataNode value
		/// </summary>
		/// <param name="node"></param>
		public MemoryDataNode Compare(MemoryDataNode node)
		{
			// Updates each warning level in place from this value minus node's, and returns a copy
			// carrying the new levels.
			MonoUsed.Compare(node.MonoUsed);
			MonoHeap.Compare(node.MonoHeap);
			TotalAllocatedMemory.Compare(node.TotalAllocatedMemory);
			TotalUnusedReservedMemory.Compare(node.TotalUnusedReservedMemory);
			TotalReservedMemory.Compare(node.TotalReservedMemory);
			UsedHeap.Compare(node.UsedHeap);
			return this;
		}

		public static MemoryDataNode operator +(MemoryDataNode lhs, MemoryDataNode rhs)
		{
			// The result carries only values: every WarningLevel in a new node starts at 0,
			// whatever the operands held.
			return new MemoryDataNode
			{
				MonoUsed = new DataNode {Value = lhs.MonoUsed.Value + rhs.MonoUsed.Value},
				MonoHeap = new DataNode {Value = lhs.MonoHeap.Value + rhs.MonoHeap.Value},
				TotalAllocatedMemory = new DataNode {Value = lhs.TotalAllocatedMemory.Value + rhs.TotalAllocatedMemory.Value},
				TotalUnusedReservedMemory = new DataNode {Value = lhs.TotalUnusedReservedMemory.Value + rhs.TotalUnusedReservedMemory.Value},
				TotalReservedMemory = new DataNode {Value = lhs.TotalReservedMemory.Value + rhs.TotalReservedMemory.Value},
				UsedHeap = new DataNode {Value = lhs.UsedHeap.Value + rhs.UsedHeap.Value},
			};
		}

		public static MemoryDataNode operator -(MemoryDataNode lhs, MemoryDataNode rhs)
		{
			return new MemoryDataNode
			{
				MonoUsed = new DataNode {Value = lhs.MonoUsed.Value - rhs.MonoUsed.Value},
				MonoHeap = new DataNode {Value = lhs.MonoHeap.Value - rhs.MonoHeap.Value},
				TotalAllocatedMemory = new DataNode {Value = lhs.TotalAllocatedMemory.Value - rhs.TotalAllocatedMemory.Value},
				TotalUnusedReservedMemory = new DataNode {Value = lhs.TotalUnusedReservedMemory.Value - rhs.TotalUnusedReservedMemory.Value},
				TotalReservedMemory = new DataNode {Value = lhs.TotalReservedMemory.Value - rhs.TotalReservedMemory.Value},
				UsedHeap = new DataNode {Value = lhs.UsedHeap.Value - rhs.UsedHeap.Value},
			};
		}

		public static MemoryDataNode operator /(MemoryDataNode node, uint number)
		{
			// The uint is converted to float, so dividing by 0 throws nothing and yields infinity,
			// or NaN for a zero value.
			return new MemoryDataNode
			{
				MonoUsed = new DataNode {Value = node.MonoUsed.Value / number},
				MonoHeap = new DataNode {Value = node.MonoHeap.Value / number},
				TotalAllocatedMemory = new DataNode {Value = node.TotalAllocatedMemory.Value / number},
				TotalUnusedReservedMemory = new DataNode {Value = node.TotalUnusedReservedMemory.Value / number},
				TotalReservedMemory = new DataNode {Value = node.TotalReservedMemory.Value / number},
				UsedHeap = new DataNode {Value = node.UsedHeap.Value / number},
			};
		}

		public static MemoryDataNode operator /(MemoryDataNode lhs, MemoryDataNode rhs)
		{
			// Divides field by field; a zero in rhs gives infinity or NaN for that field rather
			// than an exception.
			return new MemoryDataNode
			{
				MonoUsed = new DataNode {Value = lhs.MonoUsed.Value / rhs.MonoUsed.Value},
				MonoHeap = new DataNode {Value = lhs.MonoHeap.Value / rhs.MonoHeap.Value},
				TotalAllocatedMemory = new DataNode {Value = lhs.TotalAllocatedMemory.Value / rhs.TotalAllocatedMemory.Value},
				TotalUnusedReservedMemory = new DataNode {Value = lhs.TotalUnusedReservedMemory.Value / rhs.TotalUnusedReservedMemory.Value},
				TotalReservedMemory = new DataNode {Value = lhs.TotalReservedMemory.Value / rhs.TotalReservedMemory.Value},
				UsedHeap = new DataNode {Value = lhs.UsedHeap.Value / rhs.UsedHeap.Value},
			};
		}
	}
}
