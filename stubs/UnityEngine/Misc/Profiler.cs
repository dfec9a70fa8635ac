// Stand-in for UnityEngine.Profiling.Profiler: memory figures taken from the .NET garbage collector.
using System;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetMonoHeapSize() => GC.GetGCMemoryInfo().HeapSizeBytes;
		/// <summary>
		/// This counts only the managed .NET heap, while Unity counts the memory its own allocator
		/// holds.
		/// </summary>
		public static long GetTotalAllocatedMemory() => GC.GetTotalMemory(false);
		public static long GetTotalReservedMemory() => GC.GetGCMemoryInfo().TotalCommittedBytes;
		public static long GetTotalUnusedReservedMemory() => Math.Max(0, GetTotalReservedMemory() - GetTotalAllocatedMemory());
		public static uint usedHeapSize => (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
	}
}
