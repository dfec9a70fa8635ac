using System;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Layout and scale of a LineGraph. Fields, because the graph changes their parts in place.
    /// </summary>
    [Serializable]
    public class LineGraphProperty
    {
        public string Name;
        public string LabelX;
        public string LabelY;

        public Vector2 Margin;
        public Vector2 MaxSize;
        public Vector2 Spacing;

        public float MaxValue;
        public float Measure;
        public float AxisThickness;
        public float DataThickness;
        public float GridThickness;
    }
}
