/*
 * Pairs one UI line renderer with its text label for pooling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Common
{
	public class LineSet : MonoBehaviour
	{
		public Text Label;
		public UILineRenderer LineRenderer;
	}
}
