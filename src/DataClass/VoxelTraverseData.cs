/*
 * Bundles two Vector3 endpoints with four int arrays so voxel-traversal state travels as one
 * struct value. Copies of the struct share the same arrays.
 */
using UnityEngine;

namespace DataClass
{
	public struct VoxelTraverseData
	{
		public Vector3 lhs;
		public Vector3 rhs;

		public int[] diff;
		public int[] step;

		public int[] orderArray;
		public int[] checkedPosition;

		public VoxelTraverseData (Vector3 lhs, Vector3 rhs, int[] diff, int[] step, int[] orderArray, int[] checkedPosition)
		{
			this.lhs = lhs;
			this.rhs = rhs;

			this.diff = diff;
			this.step = step;

			this.orderArray = orderArray;
			this.checkedPosition = checkedPosition;
		}
	}
}
