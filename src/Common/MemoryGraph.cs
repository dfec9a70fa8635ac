/*
 * Records memory readings into a history list per key, shows current, pivot, average and deviation
 * values in bound text rows, and draws each key's history as a line graph under Root. Snap is the
 * core path: it takes a reading, computes statistics over the readings already stored for that
 * key, compares the new reading with their average, appends it and can export the list to a binary
 * file. AutoSnap then refreshes the UI and graph, and can take a screenshot, over the following
 * frames. Awake must run first, since it sets the data folder, the date-based file name and this
 * run's count that every file name depends on. PlayerPrefs carry the daily run counter and the
 * current and last screenshot names from one launch to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;

namespace Common
{
    public class MemoryGraph : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs keys; the screenshot entries hold file names relative to the temporary cache
        /// folder, and the date entry holds the previous run's _fileName, which is also the key of
        /// that day's run counter.
        /// </summary>
        private const string CurrentScreenShotPrefs = "MemorySnap_CurrentScreenShot";
        private const string LastScreenShotPrefs = "MemorySnap_LastScreenShot";
        private const string LastSnapDatePrefs = "MemorySnap_LastSnapDate";

        /// <summary>
        /// Each value doubles as the index into every Text array below, so each array needs at
        /// least four entries: Current 0, Pivot 1, Average 2, Deviation 3.
        /// </summary>
        public enum MemoryValueType
        {
            Current = 0,
            Pivot,
            Average,
            Deviation,
        }

        public static MemoryGraph Instance;

        [Header("UI")]
        public GameObject Root;
        public Canvas Canvas;
        public Camera Camera;
        public RectTransform InformationUI;
        public RawImage LastScreenShot;

        [Header("Text Bind")]
        public Text[] MonoUsedSize;
        public Text[] MonoHeapSize;
        public Text[] TotalAllocatedSize;
        public Text[] TotalUnusedReservedSize;
        public Text[] TotalReservedSize;
        public Text[] UsedHeapSize;


        /// <summary>
        /// Zero on the first run of a day, then one higher for each later launch that day; it keeps
        /// screenshot and export names apart between runs.
        /// </summary>
        private int _appRunCount;
        /// <summary>
        /// Built from "MemorySnap_" and today's date; serves both as the base of file names and as
        /// the PlayerPrefs key of the day's run counter.
        /// </summary>
        private string _fileName;
        private string _dataPath;

        /// <summary>
        /// History of readings per key, oldest first; Snap appends to it, and the statistics and
        /// graphs read from it.
        /// </summary>
        private Dictionary<string, LinkedList<MemoryDataNode>> _snapShots = new Dictionary<string, LinkedList<MemoryDataNode>>();
        /// <summary>
        /// One graph per key, created lazily by DrawGraph and kept through Flush so it can be
        /// reused.
        /// </summary>
        private Dictionary<string, LineGraph> _graphs = new Dictionary<string, LineGraph>();

        /// <summary>
        /// The attribute drops calls to Init from builds without the UNITY_DEBUG symbol; the
        /// instantiated prefab survives scene loads, and its Awake sets Instance.
        /// </summary>
        [Conditional("UNITY_DEBUG")]
        public static void Init()
        {
            var prefab = Resources.Load("MemoryGraph");
            var root = GameObject.Instantiate(prefab) as GameObject;
            root.name = "Canvas_MemoryGraph";
            GameObject.DontDestroyOnLoad(root);
        }

        void Awake()
        {
            Instance = this;
            // An orthographic size of half the screen height makes one world unit match one pixel
            // for the camera-mode canvas; the division is integer, so an odd height loses half a
            // pixel.
            Camera.orthographicSize = Screen.height / 2;
            _dataPath = Application.temporaryCachePath + "/";

            // Runs before the panel is hidden so file names and the run count are ready before any
            // snap or screenshot.
            InitCurrentRun();
            Show(false);
        }

        void InitCurrentRun()
        {
            _fileName = "MemorySnap_" + DateTime.Now.Date.ToString("yyyy-MM-dd");
            // Must run before UpdateRunCount: when the day has changed it deletes the previous
            // day's counter key, so old counters do not pile up in PlayerPrefs.
            UpdateLastSnapDate(_fileName);
            UpdateRunCount(_fileName);
            UpdateScreenShot();
            // Writes the prefs changed above to disk at once instead of waiting for a later save.
            PlayerPrefs.Save();
        }

        void UpdateLastSnapDate(string currentDate)
        {
            if (PlayerPrefs.HasKey(LastSnapDatePrefs))
            {
                string lastDateKey = PlayerPrefs.GetString(LastSnapDatePrefs);
                // A non-zero comparison means the stored name differs from today's, so a new day
                // has started.
                if (currentDate.CompareTo(lastDateKey) != 0)
                {
                    PlayerPrefs.DeleteKey(lastDateKey);
                }
            }

            PlayerPrefs.SetString(LastSnapDatePrefs, currentDate);
        }

        void UpdateRunCount(string key)
        {
            // On the day's first run the key is missing and the field keeps its default zero, so
            // runs are numbered 0, 1, 2 and so on.
            if (PlayerPrefs.HasKey(key))
            {
                _appRunCount = PlayerPrefs.GetInt(key);
                ++_appRunCount;
            }
            PlayerPrefs.SetInt(key, _appRunCount);
        }

        /// <summary>
        /// Rotates screenshot names: the file from two runs ago is deleted unless it is still the
        /// current one, and the previous run's "current" screenshot becomes the "last" one shown by
        /// LoadLastScreenShot. TakeScreenShot later overwrites the current name.
        /// </summary>
        void UpdateScreenShot()
        {
            if (PlayerPrefs.HasKey(LastScreenShotPrefs))
            {
                string lastScreenShot = PlayerPrefs.GetString(LastScreenShotPrefs);
                string lastScreenShotPath = Path.Combine(_dataPath, lastScreenShot);
                // The name check keeps the file alive when both prefs hold the same name, as
                // happens after a run that took no screenshot, since that file is about to become
                // the last screenshot again.
                if (File.Exists(lastScreenShotPath) && lastScreenShot != PlayerPrefs.GetString(CurrentScreenShotPrefs))
                {
                    File.Delete(lastScreenShotPath);
                }
            }

            if (PlayerPrefs.HasKey(CurrentScreenShotPrefs))
            {
                string currentScreenShot = PlayerPrefs.GetString(CurrentScreenShotPrefs);
                PlayerPrefs.SetString(LastScreenShotPrefs, currentScreenShot);
            }
        }


        #region Interfaces
        public void Toggle()
        {
            // Overlay mode is treated as visible: switching to overlay shows Root, switching back
            // to camera mode hides it.
            Canvas.renderMode = Canvas.renderMode == RenderMode.ScreenSpaceOverlay ? RenderMode.ScreenSpaceCamera : RenderMode.ScreenSpaceOverlay;
            Show(Canvas.renderMode == RenderMode.ScreenSpaceOverlay);
        }

        public void OnSnapMemory()
        {
            string key = "MANUAL";
            // Manual snaps use the first stored reading as pivot and export the MANUAL history
            // after every snap.
            var node = Snap(key, 0, true);
            UpdateUI(MemoryValueType.Current, node);
        }

        public void OnDraw()
        {
            DrawGraph("MANUAL");
        }
        
        public void OnFlush()
        {
            // Discards every history; graphs are flushed but kept, and all text rows are blanked
            // below.
            Flush();

            for (int i = 0; i < MonoUsedSize.Length; i++)
            {
                MonoUsedSize[i].text = string.Empty;
            }

            for (int i = 0; i < MonoHeapSize.Length; i++)
            {
                MonoHeapSize[i].text = string.Empty;
            }

            for (int i = 0; i < TotalAllocatedSize.Length; i++)
            {
                TotalAllocatedSize[i].text = string.Empty;
            }

            for (int i = 0; i < TotalUnusedReservedSize.Length; i++)
            {
                TotalUnusedReservedSize[i].text = string.Empty;
            }

            for (int i = 0; i < TotalReservedSize.Length; i++)
            {
                TotalReservedSize[i].text = string.Empty;
            }

            for (int i = 0; i < UsedHeapSize.Length; i++)
            {
                UsedHeapSize[i].text = string.Empty;
            }

            // Recomputes the layout now, so the panel resizes to the emptied texts within this
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(InformationUI);    
        }
        #endregion Interfaces

        #region MemorySnap
        public LinkedList<MemoryDataNode> ImportBinaryTo(string fileName)
        {
            // FileMode.Open throws if the file does not exist; a deserialized object of any other
            // type becomes an ArgumentException below.
            using (FileStream file = new FileStream(Path.Combine(_dataPath, fileName), FileMode.Open))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                var node = formatter.Deserialize(file);

                if (node is LinkedList<MemoryDataNode>)
                {
                    return (LinkedList<MemoryDataNode>)node;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }

        public void ExportToBinary(string key)
        {
            if (_snapShots.ContainsKey(key) == false)
            {
                return;
            }

            // The name depends only on the date and this run's count, not on key, so each export
            // in a run replaces the same file with the given key's full list.
            string fileName = string.Format(_fileName + "_{0}.txt", _appRunCount);
            FileStream file = new FileStream(Path.Combine(_dataPath, fileName), FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(file, _snapShots[key]);
            file.Close();
        }

        #endregion MemorySnap

        #region MemoryCapture
        public void TakeScreenShot()
        {
            // An overlay canvas is not drawn by a camera, so it is switched to camera mode for the
            // capture and restored afterwards; a canvas already in camera mode is left as it is.
            bool canvasAlreadyStateScreenOverlay = (Canvas.renderMode == RenderMode.ScreenSpaceOverlay);
            if (canvasAlreadyStateScreenOverlay)
            {
                Canvas.renderMode = RenderMode.ScreenSpaceCamera;
            }
            if (Camera)
            {
                try
                {
                    // Rendering into a screen-sized texture and making it active lets ReadPixels
                    // copy the camera's output.
                    var rt = new RenderTexture(Screen.width, Screen.height, 24);
                    Camera.targetTexture = rt;
                    RenderTexture.active = rt;
                    Camera.Render();
                    var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

                    tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                    // The targets are cleared before the render texture is destroyed, so the
                    // camera goes back to drawing to the screen.
                    RenderTexture.active = null;
                    Camera.targetTexture = null;
                    GameObject.Destroy(rt);

                    var data = tex.EncodeToPNG();
                    string fileName = string.Format(_fileName + "_{0}.png", _appRunCount);
                    File.WriteAllBytes(Path.Combine(_dataPath, fileName), data);
                    GameObject.Destroy(tex);

                    // Recorded as current at once; on the next launch UpdateScreenShot turns it
                    // into the last screenshot.
                    PlayerPrefs.SetString(CurrentScreenShotPrefs, fileName);
                    PlayerPrefs.Save();
                }
                catch (Exception e)
                {
                    // Errors are only logged, so the render mode is still restored below.
                    UnityEngine.Debug.LogError(e.Message);
                }
            }
            if (canvasAlreadyStateScreenOverlay)
            {
                Canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            }
        }

        public void LoadLastScreenShot()
        {
            // Works as a toggle: a visible screenshot has its texture destroyed and is then
            // hidden; a hidden one is loaded from disk only when no texture is held and a last
            // name is stored.
            if (LastScreenShot.gameObject.activeSelf)
            {
                Destroy(LastScreenShot.texture);
                LastScreenShot.texture = null;
            }
            else if (LastScreenShot.texture == null && PlayerPrefs.HasKey(LastScreenShotPrefs))
            {
                string fileName = PlayerPrefs.GetString(LastScreenShotPrefs);
                string path = Path.Combine(_dataPath, fileName);
                try
                {
                    if (File.Exists(path))
                    {
                        byte[] data = File.ReadAllBytes(path);
                        // LoadImage resizes the texture to the PNG's size, so the size given here
                        // is replaced.
                        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
                        if (tex.LoadImage(data))
                        {
                            LastScreenShot.texture = tex;
                        }
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.Message);
                }
            }
            // The info panel always takes the opposite state of the screenshot, and graphs are
            // hidden while the screenshot is shown.
            LastScreenShot.gameObject.SetActive(!LastScreenShot.gameObject.activeSelf);
            InformationUI.gameObject.SetActive(!LastScreenShot.gameObject.activeSelf);

            if (LastScreenShot.gameObject.activeSelf)
            {
                foreach (var graph in _graphs)
                {
                    graph.Value.gameObject.SetActive(false);
                }
            }
        }
        #endregion MemoryCapture

        #region MemoryAnalyzer
        public void Show(bool show)
        {
            Root.SetActive(show);
        }
        /// <summary>
        /// Each value goes to the Text at the type's index, formatted with at most one decimal:
        /// 12.34 becomes "12.3" and 12.0 becomes "12".
        /// </summary>
        public void UpdateUI(MemoryValueType type, MemoryDataNode node)
        {
            MonoUsedSize[(int)type].text = node.MonoUsed.Value.ToString("0.#");
            MonoUsedSize[(int)type].color = node.MonoUsed.GetColor();
            MonoHeapSize[(int)type].text = node.MonoHeap.Value.ToString("0.#");
            MonoHeapSize[(int)type].color = node.MonoHeap.GetColor();
            TotalAllocatedSize[(int)type].text = node.TotalAllocatedMemory.Value.ToString("0.#");
            TotalAllocatedSize[(int)type].color = node.TotalAllocatedMemory.GetColor();
            TotalUnusedReservedSize[(int)type].text = node.TotalUnusedReservedMemory.Value.ToString("0.#");
            TotalUnusedReservedSize[(int)type].color = node.TotalUnusedReservedMemory.GetColor();
            TotalReservedSize[(int)type].text = node.TotalReservedMemory.Value.ToString("0.#");
            TotalReservedSize[(int)type].color = node.TotalReservedMemory.GetColor();
            UsedHeapSize[(int)type].text = node.UsedHeap.Value.ToString("0.#");
            UsedHeapSize[(int)type].color = node.UsedHeap.GetColor();   
        }

        private LinkedList<MemoryDataNode> AddKey(string key)
        {
            if (_snapShots.ContainsKey(key) == false)
            {
                _snapShots.Add(key, new LinkedList<MemoryDataNode>());
            }

            return _snapShots[key];
        }

        /// <summary>
        /// Clears each history and flushes its graph, then drops all keys; the graph objects stay
        /// in _graphs for reuse.
        /// </summary>
        private void Flush()
        {
            foreach (var list_in_dic in _snapShots)
            {
                string key = list_in_dic.Key;
                _snapShots[key].Clear();

                if (_graphs.ContainsKey(key))
                {
                    _graphs[key].Flush();
                }
            }

            _snapShots.Clear();
        }

        private void Flush(string key)
        {
            if (_snapShots.ContainsKey(key))
            {
                _snapShots[key].Clear();
            }

            if (_graphs.ContainsKey(key))
            {
                _graphs[key].Flush();
            }
        }

        public MemoryDataNode Snap(string key, int pivotIndex, bool exportToBinary)
        {
            var list = AddKey(key);
            // Statistics below use only the readings stored before this call, so the new reading
            // is compared against the average of earlier ones and is not part of it; with an empty
            // list it is stored with no statistics or comparison.
            var memoryDataNode = new MemoryDataNode();
            if (0 < list.Count)
            {
                // The node is a struct, so this copies the last reading: SetData replaces its
                // values, while its warning levels carry over for Compare to step from.
                memoryDataNode = list.Last.Value;
            }
            
            memoryDataNode.SetData();

            if (0 < list.Count)
            {
                // An index at or past the list length yields an empty node instead of throwing.
                var nodePivot = PickPivot(key, pivotIndex);
                UpdateUI(MemoryValueType.Pivot, nodePivot);

                var nodeAverage = CalcAverage(key);
                UpdateUI(MemoryValueType.Average, nodeAverage);

                var nodeSD = CalcStandardDeviation(key);
                UpdateUI(MemoryValueType.Deviation, nodeSD);

                memoryDataNode.Compare(nodeAverage);
            }

            // Appended only after the statistics, which keeps the new reading out of the average
            // it was compared with.
            list.AddLast(memoryDataNode);

            if (exportToBinary)
            {
                // Writes the whole history of this key, not just the new reading.
                ExportToBinary(key);
            }

            return memoryDataNode;
        }

        public void AutoSnap(string key, int pivotIndex, bool exportToBinary, bool takeScreenShot)
        {
            var node = Snap(key, pivotIndex, exportToBinary);
            // Snap runs immediately; the UI, graph and screenshot follow over the next frames in
            // the coroutine.
            StartCoroutine(SnapProcess(node, key, takeScreenShot));
        }

        private IEnumerator SnapProcess(MemoryDataNode node, string key, bool takeScreenShot)
        {
            // Remembers whether the panel was visible so that state can be restored after the
            // capture.
            bool currentState = Root.activeSelf;
            Show(true);
            // Waiting for the end of the frame lets the newly activated panel finish its layout
            // before texts and graph are updated.
            yield return new WaitForEndOfFrame();
            UpdateUI(MemoryValueType.Current, node);
            DrawGraph(key);

            // A second wait lets the updated texts and graph render once before the screenshot
            // captures them.
            yield return new WaitForEndOfFrame();
            if (takeScreenShot)
                TakeScreenShot();

            // The panel is hidden again only after the capture frame has ended.
            yield return new WaitForEndOfFrame();
            Show(currentState);
        }

        private MemoryDataNode PickPivot(string key, int pivotIndex)
        {
            if (_snapShots.ContainsKey(key))
            {
                if (_snapShots[key].Count <= pivotIndex)
                {
                    return new MemoryDataNode();
                }
                int i = 0;
                // A linked list has no indexer, so the nodes are counted until the pivot index is
                // reached.
                foreach (var node in _snapShots[key])
                {
                    if (i == pivotIndex)
                    {
                        var pivot = node;
                        // Resets the warning level on the copy that is returned, before it is
                        // shown in the pivot column.
                        pivot.ResetWarningLv();
                        return pivot;
                    }
                    ++i;
                }
            }
            return new MemoryDataNode();
        }

        private MemoryDataNode CalcAverage(string key)
        {
            if (_snapShots.ContainsKey(key))
            {
                var sum = new MemoryDataNode();
                foreach (var node in _snapShots[key])
                {
                    sum += node;
                }
                // Averages over every stored reading; Snap only calls this on a non-empty list, so
                // the count is never zero there. Example: readings 100 and 110 sum to 210, divided
                // by 2 gives 105.
                sum /= (uint)_snapShots[key].Count;

                return sum;
            }
            throw new KeyNotFoundException(key);
        }

        private MemoryDataNode CalcStandardDeviation(string key)
        {
            if (_snapShots.ContainsKey(key))
            {
                var average = CalcAverage(key);
                var sum = new MemoryDataNode();

                foreach (var node in _snapShots[key])
                {
                    var pow = (node - average).Pow();
                    sum += pow;
                }

                // Divides by n, not n-1, giving the population deviation: readings 100 and 110
                // have average 105, squared differences 25 and 25, mean 25, root 5.
                sum /= (uint)_snapShots[key].Count;

                sum.Sqrt();

                return sum;
            }
            throw new KeyNotFoundException(key);
        }

        public void DrawGraph(string key)
        {
            if (_snapShots.ContainsKey(key) == false)
            {
                return;
            }

            if (_graphs.ContainsKey(key) == false)
            {
                // Created under Root once per key with fixed margins, axis labels and line widths.
                _graphs.Add(key, LineGraph.Create(new LineGraphProperty()
                {
                    Name = "graph_" + key,
                    Margin = new Vector2(60f, 40f),
                    LabelX = "Time",
                    LabelY = "MB",
                    AxisThickness = 1.5f,
                    DataThickness = 1f,
                    GridThickness = 0.5f
                }, Root.transform));
            }

            // Only the requested key's graph stays visible, and the screenshot gives way to the
            // info panel.
            foreach (var item in _graphs)
            {
                item.Value.gameObject.SetActive(item.Key == key);
            }
            LastScreenShot.gameObject.SetActive(false);
            InformationUI.gameObject.SetActive(true);

            var graph = _graphs[key];
            // Redrawn from the key's full history on each call.
            graph.Draw(_snapShots[key]);
        }
        #endregion MemoryAnalyzer
    }
}
