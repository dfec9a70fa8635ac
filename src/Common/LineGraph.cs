/*
 * Draws every memory series of a sample list as a polyline over a grid with axes and labels.
 * Create instantiates the graph and one line per MemoryDataType; Draw scales Property from the
 * samples, fills those lines, then calls DrawGrid and DrawAxis, which share a keyed pool of
 * LineSet objects. Flush empties the data lines and destroys the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

namespace Common
{
    public class LineGraph : MonoBehaviour
    {
        [Header("Intialize Data")]
        public LineGraphProperty Property;

        [SerializeField] private RectTransform Root;
        [SerializeField] private RectTransform GridLayer;
        [SerializeField] private RectTransform DataLayer;
        [SerializeField] private RectTransform AxisLayer;

        /// <summary>
        /// One data line per series, indexed by MemoryDataType value; End only sizes the array and
        /// gets no line.
        /// </summary>
        private UILineRenderer[] _lines = new UILineRenderer[(int)MemoryDataNode.MemoryDataType.End];
        private Dictionary<string, LineSet> _gridLines = new Dictionary<string, LineSet>();

        /// <summary>
        /// create line graph
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
        public static LineGraph Create(LineGraphProperty prop, Transform parent)
        {
            var res = Resources.Load("LineGraph") as GameObject;
            var obj = Instantiate(res, parent, false);
            obj.name = prop.Name;
            obj.transform.localScale = Vector3.one;
            var lineGraph = obj.GetComponent<LineGraph>();
            lineGraph.Property = prop;
            
            var types =
                (MemoryDataNode.MemoryDataType[]) Enum.GetValues(typeof(MemoryDataNode.MemoryDataType));
            // Enum.GetValues also yields End, but the loop stops at _lines.Length, which equals
            // End, so only the real series get a line.
            for (var i = 0; i < lineGraph._lines.Length; i++)
            {
                var line = CreateLine(lineGraph.DataLayer, types[i].ToString(), prop.DataThickness,
                    MemoryDataNode.GetColor(types[i]));
                lineGraph._lines[i] = line.LineRenderer;
            }
            return lineGraph;
        }

        private static LineSet CreateLine(Transform parent, string name, float lineThickness, Color color)
        {
            var res = Resources.Load("LineSet") as GameObject;
            var obj = Instantiate(res, parent, false);
            var lineSet = obj.GetComponent<LineSet>();
            lineSet.LineRenderer.rectTransform.sizeDelta = Vector2.zero;
            lineSet.LineRenderer.LineThickness = lineThickness;
            lineSet.LineRenderer.color = color;
            return lineSet;
        }

        public void Flush()
        {
            foreach (var pair in _gridLines)
            {
                var lineSet = pair.Value;
                lineSet.LineRenderer.Points = null;
                // Detaching removes the line from its layer at once, since Destroy only acts at
                // the end of the frame.
                lineSet.gameObject.transform.SetParent(null);
                GameObject.Destroy(lineSet.gameObject);
            }

            _gridLines.Clear();
            foreach (var line in _lines)
            {
                line.Points = null;
            }
        }

        /// <summary>
        /// Draw Graph
        /// </summary>
        public void Draw(LinkedList<MemoryDataNode> datas)
        {
            var points = new List<Vector2>[(int) MemoryDataNode.MemoryDataType.End];
            if (_lines.Length != points.Length)
            {
                throw new OverflowException("Lines.Length != points.Length");
            }

            for (var i = 0; i < points.Length; i++)
            {
                points[i] = new List<Vector2>(datas.Count);
                // Each series starts at the origin, so the first sample lands at x = Spacing.x and
                // every line rises from (0, 0).
                points[i].Add(Vector2.zero);
            }

            // MaxValue only grows: it keeps the value already in Property and raises it to the
            // largest sample of all six series.
            foreach (var node in datas)
            {
                Property.MaxValue = Mathf.Max(Property.MaxValue, node.MonoHeap.Value);
                Property.MaxValue = Mathf.Max(Property.MaxValue, node.MonoUsed.Value);
                Property.MaxValue = Mathf.Max(Property.MaxValue, node.TotalAllocatedMemory.Value);
                Property.MaxValue = Mathf.Max(Property.MaxValue, node.TotalUnusedReservedMemory.Value);
                Property.MaxValue = Mathf.Max(Property.MaxValue, node.TotalReservedMemory.Value);
                Property.MaxValue = Mathf.Max(Property.MaxValue, node.UsedHeap.Value);
            }

            // Forces a layout pass so Root.sizeDelta is current before it is read.
            Canvas.ForceUpdateCanvases();

            //Property data
            GridLayer.anchoredPosition = Property.Margin / 2;
            DataLayer.anchoredPosition = Property.Margin / 2;
            AxisLayer.anchoredPosition = Property.Margin / 2;
            Property.MaxSize.x = (Root.sizeDelta.x - Property.Margin.x) / 10 * 10;
            Property.MaxSize.y = (Root.sizeDelta.y - Property.Margin.y) / 10 * 10;
            // Measure is the value step between grid rows: a tenth of MaxValue, rounded by its
            // digit count. MaxValue 420 gives 42, which has two digits, so v = 10 and 4.2 rounds
            // to 4, giving 40. MaxValue 2600 gives 260, which has three digits, so v = 20 and 13
            // times 20 is 260.
            Property.Measure = Property.MaxValue / 10f;
            var digit = ((int) Property.Measure).ToString().Length;
            if (1 < digit)
            {
                var v = (digit - 1) * 10; //2-digit(10), 3-digit(20)
                var p = Property.Measure / v;
                Property.Measure = Mathf.Round(p) * v;
            }
            else //one-digit
            {
                // ToString of an int has at least one character, so this branch always sets
                // Measure to 10.
                Property.Measure = digit == 1 ? 10 : 1;
            }

            // Equals MaxSize.x divided by the sample count: a width of 500 with 50 samples places
            // samples 10 units apart.
            Property.Spacing.x = 1f / (datas.Count / Property.MaxSize.x);
            // Height of one Measure step: MaxValue 420, height 300 and Measure 40 give about 28.6
            // units per grid row.
            Property.Spacing.y = Property.Measure / (Property.MaxValue / Property.MaxSize.y);

            foreach (var node in datas)
            {
                AddPoint(points[(int) MemoryDataNode.MemoryDataType.MonoHeap], node.MonoHeap);
                AddPoint(points[(int) MemoryDataNode.MemoryDataType.MonoUsed], node.MonoUsed);
                AddPoint(points[(int) MemoryDataNode.MemoryDataType.TotalAllocatedMemory], node.TotalAllocatedMemory);
                AddPoint(points[(int) MemoryDataNode.MemoryDataType.TotalUnusedReservedMemory],
                    node.TotalUnusedReservedMemory);
                AddPoint(points[(int) MemoryDataNode.MemoryDataType.TotalReservedMemory], node.TotalReservedMemory);
                AddPoint(points[(int) MemoryDataNode.MemoryDataType.UsedHeap], node.UsedHeap);
            }

            for (var i = 0; i < points.Length; i++)
            {
                _lines[i].Points = points[i].ToArray();
            }

            DrawGrid(datas);
            DrawAxis();
        }

        /// <summary>
        /// Hides every pooled line, then reactivates only the keys used now, so leftovers from an
        /// earlier, larger draw stay hidden.
        /// </summary>
        private void DrawGrid(LinkedList<MemoryDataNode> datas)
        {
            foreach (var pair in _gridLines)
            {
                pair.Value.gameObject.SetActive(false);
            }

            for (var i = 0; i < datas.Count; i++)
            {
                var key = "x_" + i;
                var offset = (i + 1) * Property.Spacing.x;
                AddLine(key, GridLayer, new Vector2(offset, 0), new Vector2(offset, Property.MaxSize.y),
                    Property.GridThickness, Color.gray, false);
                SetLabel(key, (i + 1).ToString(), new Vector2(offset, -10), Color.white);
            }

            // With Measure 40 and MaxValue 420, i runs from 0 to 10, giving 11 rows labelled 0 to
            // 400.
            for (var i = 0; i * Property.Measure < Property.MaxValue; i++)
            {
                var key = "y_" + i;
                var offset = i * Property.Spacing.y;
                AddLine(key, GridLayer, new Vector2(0, offset), new Vector2(datas.Count * Property.Spacing.x, offset),
                    Property.GridThickness, Color.gray, false);
                SetLabel(key, (i * (int) Property.Measure).ToString(), new Vector2(-10, offset), Color.white);
            }
        }

        /// <summary>
        /// The axes share the grid pool under the keys "x" and "y", so this brings them back after
        /// DrawGrid hides them.
        /// </summary>
        private void DrawAxis()
        {
            AddLine("x", AxisLayer, new Vector2(0, 0), new Vector2(Property.MaxSize.x, 0), Property.AxisThickness,
                Color.white, true);
            SetLabel("x", Property.LabelX, new Vector2(Property.MaxSize.x + 15, 0), Color.yellow);
            AddLine("y", AxisLayer, new Vector2(0, 0), new Vector2(0, Property.MaxSize.y), Property.AxisThickness,
                Color.white, true);
            SetLabel("y", Property.LabelY, new Vector2(0, Property.MaxSize.y + 10), Color.yellow);
        }

        private void AddPoint(List<Vector2> list, DataNode node)
        {
            if (list.Count == 0)
            {
                throw new Exception("there is no first node");
            }

            // y scales the value into the plot height: value 210, MaxValue 420 and height 300 give
            // 150.
            list.Add(new Vector2(list.Count * Property.Spacing.x, node.Value * Property.MaxSize.y / Property.MaxValue));
        }

        /// <summary>
        /// Creates a line for a new key or reactivates the pooled one. Thickness, colour and caps
        /// apply only at creation, while the endpoints are replaced on every call.
        /// </summary>
        private void AddLine(string key, Transform parent, Vector2 start, Vector2 end, float thickness, Color color,
            bool isLineCaps)
        {
            if (_gridLines.ContainsKey(key))
            {
                _gridLines[key].gameObject.SetActive(true);
            }
            else
            {
                _gridLines.Add(key, CreateLine(parent, key, thickness, color));
                _gridLines[key].LineRenderer.LineCaps = isLineCaps;
                _gridLines[key].gameObject.name = key;
            }

            _gridLines[key].LineRenderer.Points = new[] {start, end};
        }

        /// <summary>
        /// The key must already be pooled by AddLine, or the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private void SetLabel(string key, string label, Vector2 position, Color color)
        {
            _gridLines[key].Label.rectTransform.localPosition = position;
            _gridLines[key].Label.text = label;
            _gridLines[key].Label.color = color;
        }
    }
}
