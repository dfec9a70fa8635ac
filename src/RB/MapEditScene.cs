/*
 * Edit-mode scene for building a grid map of tiles and objects from raycast hits. Awake prepares
 * the serializer, crypto and data tables. Add, Replace, Remove and MoveToDirection then change
 * objects registered in RabbitObjectMgr (keyed by SeqId), and tiles are also kept in TileMgr
 * (keyed by grid index). A grid index is x + z*Width + floor*Width*Height. New SeqIds reuse freed
 * ids in RemovedSeqIds before raising GlobalSequenceId, and InitMap syncs that counter and the map
 * size after every load or bulk change. A save is a JSON array of the map property followed by one
 * entry per object, written once as plain JSON and once encrypted.
 */
using UnityEngine;
using RB;
using Common;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using System.IO;
using MiniJSON;

namespace RB {

    /// <summary>
    /// Runs outside play mode too, so Awake and the editing calls work in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class MapEditScene : BaseScene {

        #region Public Field
        [Header("Map Property")]
        public string MapName = string.Empty;

        /// <summary>
        /// Grid size in cells along x and z. Init resets it to 7 by 7, and LoadMap overwrites it
        /// from a file.
        /// </summary>
        public int Width;
        public int Height;
        /// <summary>
        /// Number of layers GenerateDefaultMap fills, and the MaxFloor InitMap publishes.
        /// </summary>
        public int FloorCount;

        public GameMgr GameMgr;
        public Persistent Persistent;

        public Camera IconCamera;
        public Camera MapPreviewCamera;

        /// <summary>
        /// Object chosen for placing. Its name, with "(Clone)" removed, selects the object data
        /// row, and its y position is the base height of generated floors.
        /// </summary>
        public GameObject CurrentObject;
        public TotalBounds MapObjectRoot;

        /// <summary>
        /// Highest SeqId handed out or found. InitMap only raises it, and ClearMap resets it to 0.
        /// </summary>
        public int GlobalSequenceId;

        /// <summary>
        /// SeqIds of removed objects, which GetSeqId reuses smallest first before growing the
        /// counter.
        /// </summary>
        public List<int> RemovedSeqIds;

        [Serializable]
        public class MapObjectPair {
            public int Index;
            public GameObject MapObject;
        }
        #endregion // Public Field
        
        #region PreAwake / PostAwake
        
        protected override void PreAwake() {
        }
        
        protected override void PostAwake() {
            Init();
        }
        #endregion // PreAwake / PostAwake

        public override string GetSceneType() {
            return SceneType.MapEditScene.ToString();
        }
        
        public override IEnumerator Loading() {
            yield break;
        }

        protected override IEnumerator StartTransition(Action onFinish) {
            onFinish();
            yield break;
        }

        /// <summary>
        /// The data tables are loaded with the UseRawData value set just above. MapRoot is assigned
        /// before RabbitObjectMgr is cleared.
        /// </summary>
        void Init() {
            ClassSerializer.Init();
            CryptMgr.UseRawData = false;

            if (CryptHelper.Init() == false) {
            }

            ResourceMgr.ClearCache();

            Width = 7;
            Height = 7;

            FloorCount = 1;

            RemovedSeqIds = new List<int>();

            GameMgr.Instance = GameMgr;

            GameMgr.DataMgr.LoadDataTables(CryptMgr.UseRawData);

            RabbitObjectMgr.MapRoot = MapObjectRoot.gameObject.transform;
            RabbitObjectMgr.Clear();
        }

        /// <summary>
        /// Publishes the current size as RabbitObjectMgr.MapProperty, which MoveToDirection reads
        /// for its index check. Also raises GlobalSequenceId to the largest registered SeqId so new
        /// ids don't collide.
        /// </summary>
        void InitMap() {
            RabbitObjectMgr.MapProperty = new DataClass.MapProperty() {
                Height = Height,
                Width = Width,
                MaxFloor = FloorCount
            };

            foreach (KeyValuePair<int, RabbitObject> mapObject in RabbitObjectMgr.MapObjects) {
                GlobalSequenceId = Math.Max(mapObject.Value.GetSeqId(), GlobalSequenceId);
            }

            MapObjectRoot.CalcBounds();
        }
        
        public override void NextScene() {
        }

        DataClass.ObjectData GetObjectData(string resourceName) {
            // An instantiated object is named after its prefab plus "(Clone)", e.g. "Box(Clone)"
            // becomes "Box", so it matches the stored resource name.
            resourceName = resourceName.Replace("(Clone)", string.Empty);
            // The stored rows are encoded, so each name is decoded before comparing. No matching
            // entry yields a default row.
            DataClass.ObjectData encodedData = GameMgr.DataMgr.ObjectDataMgr.GetWholeDatas().FirstOrDefault( x => CryptMgr.Decode(x.Value.ResourceName) == resourceName ).Value;
            // The matched row is itself encoded and is decoded here into a usable ObjectData.
            return ClassSerializer.Decode<DataClass.ObjectData>(encodedData);
        }

        /// <summary>
        /// Looks only at a RabbitObject on obj itself, and takes the type from the data row found
        /// by name. Objects without the component give None.
        /// </summary>
        RabbitObjectType GetObjectType(GameObject obj) {
            RabbitObject baseObject = obj.GetComponent<RabbitObject>();
            if( baseObject != null ) {
                return GetObjectData(baseObject.name).Type;
            }
            return RabbitObjectType.None;
        }

        /// <summary>
        /// Searches obj, then its children, then its parents, so a hit on a child collider still
        /// finds the owning object.
        /// </summary>
        RabbitObject GetBaseObject(GameObject obj) {
            RabbitObject baseObject = obj.GetComponent<RabbitObject>();
            baseObject = baseObject ?? obj.GetComponentInChildren<RabbitObject>();
            baseObject = baseObject ?? obj.GetComponentInParent<RabbitObject>();
            return baseObject;
        }

        public void SaveMapFile(string path, string fileName) {
            List<String> serializedDatas = new List<string>();
            
            int maxKey = TileMgr.GetMaxKey();
            // Floor count comes from the y of the highest-keyed tile plus two extra floors. For
            // example, a tile at y 2 gives (int)3 + 1 + 1 = 5.
            int floorCount = (int)( TileMgr.GetTile( maxKey ).GameObject.transform.position.y + 1 ) + 1 + 1;
            serializedDatas.Add(ClassSerializer.ToJson<DataClass.MapProperty>(
                new DataClass.MapProperty() {
            	    MapName = MapName,
                    Width = Width,
                    Height = Height,
                    MaxFloor = floorCount
                })
            );

            foreach( KeyValuePair<int, RabbitObject> pair in RabbitObjectMgr.MapObjects ) {
                DataClass.MapObjectData mapData = pair.Value.MapObjectData;
                // Options are read fresh from the object, so changes made since loading are saved.
                mapData.Options = pair.Value.GetOptions();

                // Tiles keep their stored rotation, while other objects record their current euler
                // angles.
                if( pair.Value.GetObjectType() != RabbitObjectType.Tile ) {
                    mapData.Rotation = ClassSerializer.ToJson<Point3>( new Point3( pair.Value.Transform.eulerAngles, true ) );
                }
                Roamer roamComp = pair.Value.GameObject.GetComponent<Roamer>();
                // RoamRoads is kept only when the object has a Roamer component; otherwise it is
                // saved as null.
                mapData.RoamRoads = roamComp == null ? null : mapData.RoamRoads;

                string serializedData = ClassSerializer.ToJson<DataClass.MapObjectData>( mapData );
                serializedDatas.Add(serializedData);
            }

            string jsonArray = Json.Serialize(serializedDatas.ToArray());
            // A plain JSON copy goes to DataTable/RawMapData beside the working folder as
            // fileName.txt. The encrypted copy below goes to path.
            File.WriteAllText(Path.GetFullPath(".") + "/../DataTable/RawMapData/" + fileName + ".txt", jsonArray);

            jsonArray = CryptMgr.Encrypt(jsonArray);
            File.WriteAllText(path, jsonArray);

            serializedDatas.Clear();
        }
        
        /// <summary>
        /// Re-encodes every map in Resources/DataTable/MapData by loading, saving over the same
        /// file and clearing. .meta files are skipped.
        /// </summary>
        public void ResaveAllMapFiles() {
            string path = Path.GetFullPath(".") + "/Assets/Resources/DataTable/MapData/";
            // Forward slashes let the path prefix be stripped from each file path, e.g.
            // ".../MapData/Stage1.txt" becomes "Stage1".
            path = path.Replace("\\", "/");

            if(Directory.Exists(path)) {
                string[] files = Directory.GetFiles(path);
                foreach (string file in files) {
                    if(file.Contains(".meta")) continue;

                    string fileName = file.Replace(path, string.Empty).Replace(".txt", string.Empty);
                    LoadMapFile(file);
                    SaveMapFile(file, fileName);
                    ClearMap();
                }
            }
            else {
            }
        }

        public void LoadMapFile(string path) {
            // A null or empty path loads nothing, but InitMap still runs for the objects already
            // present.
            if(string.IsNullOrEmpty(path) == false) {
                string jsonArray = File.ReadAllText(path);
                jsonArray = CryptMgr.Decrypt(jsonArray);

                DataClass.MapProperty mapProperty;
                List<DataClass.MapObjectData> mapDatas;
                DataClass.MapProperty.GetMapDataFromJson(jsonArray, out mapProperty, out mapDatas);

                LoadMap(mapProperty, mapDatas);
            }
            InitMap();
        }
        
        int GetIndexByTilePosition(Vector3 pos) {
            // Tiles sit at their own floor's height. With Width 7 and Height 7, pos (2, 1, 3)
            // gives 2 + 21 + 49 = 72.
            return (int)pos.x + ((int)pos.z * Width) + ((int)pos.y * (Width * Height));
        }

        int GetIndexByPosition(Vector3 pos) {
            // Other objects stand one unit above the tile they rest on. So pos (2, 1, 3) gives 2 +
            // 21 + 0 = 23, the index of the tile beneath.
            return (int)pos.x + ((int)pos.z * Width) + ((int)(pos.y - 1) * (Width * Height));
        }

        /// <summary>
        /// Moves obj to index if the move is allowed, and updates both its data and its position.
        /// Types other than Tile, Static and Dynamic are ignored.
        /// </summary>
        public void MoveToDirection(RabbitObject obj, int index) {
            switch(obj.GetObjectType()) {
            case RabbitObjectType.Tile:
                if( MoveTester.TestMoveTo( obj.GetIndex(), index ) ) {
                    // The tile is taken out of TileMgr before the stacking test so it is not
                    // counted against itself. If the target is rejected, it goes back at its old
                    // index.
                    TileMgr.RemoveTile( obj.GetIndex() );
                    Tile movingTile = obj.GameObject.GetComponent<Tile>();

                    if( TileMgr.IsStackedTile(index) ) {
                        Debug.Log( "x 높이 이상 연속해서 쌓이도록 타일을 놓을 수 없습니다." );
                        TileMgr.AddTile( obj.GetIndex(), movingTile );
                        return;
                    }

                    SetNewIndexData( obj, index, TileMgr.GetTilePositionByIndex(index) );
                    TileMgr.AddTile( index, movingTile );
                }
                else {
                }
                break;

            case RabbitObjectType.Static:
            case RabbitObjectType.Dynamic:
                if( RabbitObjectMgr.MapProperty.IsValidIndex(index) ) {
                    SetNewIndexData( obj, index, TileMgr.GetPositionByIndex( index ) );
                }
                break;
            }
        }

        /// <summary>
        /// Writes index and position into the object's data and reinitialises the object from it
        /// before moving the transform. This keeps saved data and the scene in agreement.
        /// </summary>
        void SetNewIndexData( RabbitObject obj, int index, Vector3 pos ) {
            DataClass.MapObjectData mapData = obj.MapObjectData;
            mapData.Index = index;
            mapData.Position = ClassSerializer.ToJson<Point3>( new Point3( pos, true ) );
            obj.InitMapObject( mapData );
            obj.SetPosition( pos );
        }

        public void GenerateDefaultMap() {
            ClearMap();
            // The stacking check while placing reads the map property of the current size.
            InitMap();

            if(CurrentObject == null) {
                return;
            }

            // Fills FloorCount layers of Width by Height cells with CurrentObject, starting at its
            // current y.
            for(int floor = 0; floor < FloorCount; ++floor) {
                for(int z = 0; z < Height; ++z) {
                    for(int x = 0; x < Width; ++x) {
                        Vector3 pos = new Vector3(x, CurrentObject.transform.position.y + floor, z);
                        AddNewObject(pos);
                    }
                }
            }
            // Runs again so the root's bounds include the newly placed objects.
            InitMap();
        }

        public void ClearMap() {
            GlobalSequenceId = 0;
            // Ids freed in the cleared map must not be handed to objects of the next one.
            RemovedSeqIds.Clear();
            // Removes the MeshCollider and Roamer before the object itself. The Unity null check
            // skips objects already destroyed.
            foreach(KeyValuePair<int, RabbitObject> mapObj in RabbitObjectMgr.MapObjects) {
                GameObject gameObject = mapObj.Value.GameObject;
                if(gameObject) {
                    DestroyImmediate(gameObject.GetComponent<MeshCollider>());
                    DestroyImmediate(gameObject.GetComponent<Roamer>());
                    DestroyImmediate(gameObject);
                }
            }

            RabbitObjectMgr.Clear();
            MapObjectRoot.Reset();
        }

        /// <summary>
        /// Recomputes each object's index from its world position with the current Width and
        /// Height, and rebuilds TileMgr from scratch, so indices follow a changed size.
        /// </summary>
        public void ApplySize() {
            TileMgr.Clear();

            foreach( KeyValuePair<int, RabbitObject> pair in RabbitObjectMgr.MapObjects ) {
                int index = -1;
                RabbitObjectType currType = pair.Value.GetObjectType();
                switch( currType ) {
                case RabbitObjectType.Tile:
                    index = GetIndexByTilePosition( pair.Value.Transform.position );

                    Tile tile = pair.Value.GameObject.GetComponent<Tile>();
                    TileMgr.AddTile( index, tile );
                    break;
                default:
                    index = GetIndexByPosition( pair.Value.Transform.position );
                    break;
                }

                pair.Value.SetIndex( index );
                // Rewrites the stored index and position and reinitialises the object at its
                // current place.
                SetNewIndexData( pair.Value, index, pair.Value.Transform.position );
                InitMap();
            }
        }

        /// <summary>
        /// Clears first, so the loaded size and objects replace the current map entirely. Objects
        /// load in saved order.
        /// </summary>
        void LoadMap(DataClass.MapProperty mapProperty, List<DataClass.MapObjectData> mapDatas) {
            ClearMap();
            MapName = mapProperty.MapName;
            Width = mapProperty.Width;
            Height = mapProperty.Height;
            FloorCount = mapProperty.MaxFloor;


            for(int i = 0; i < mapDatas.Count; ++i) {
                LoadObject(mapDatas[i]);
            }
        }

        /// <summary>
        /// Places CurrentObject in the cell next to the face that was hit. Hits on types other than
        /// Tile and Static do nothing.
        /// </summary>
        public void Add(RaycastHit hit) {
            if(CurrentObject == null) {
                return;
            }

            GameObject gameObject = hit.collider.gameObject;
            switch(GetObjectType(gameObject)) {
            case RabbitObjectType.Tile:
                break;
            case RabbitObjectType.Static:
                RabbitObject hitObject = gameObject.GetComponent<RabbitObject>();
                // A static object that cannot be ridden, standing on a valid tile, sends placement
                // to that tile instead.
                if( hitObject.HasFlag(StateFlag.CanRide) == false && TileMgr.IsValidTile( hitObject.GetIndex() ) != -1 ) {
                    gameObject = TileMgr.GetTile( hitObject.GetIndex() ).GameObject;
                } else {
                }
                break;
            default:
                return;
            }

            // Each triangle takes three consecutive entries in the triangles array, so this is the
            // first entry of the hit triangle.
            int hitTriangleIndex = hit.triangleIndex * 3;
            Mesh mesh = gameObject.GetComponent<MeshCollider>().sharedMesh;

            Vector3 v0 = mesh.vertices[mesh.triangles[hitTriangleIndex]];
            Vector3 v1 = mesh.vertices[mesh.triangles[hitTriangleIndex + 1]];
            Vector3 v2 = mesh.vertices[mesh.triangles[hitTriangleIndex + 2]];

            v0 = gameObject.transform.TransformPoint(v0);
            v1 = gameObject.transform.TransformPoint(v1);
            v2 = gameObject.transform.TransformPoint(v2);

            // The face normal is added to the hit object's position to pick the adjacent cell. For
            // example, the top face of a tile at (2, 0, 3) gives (2, 1, 3).
            Vector3 normal = Vector3.Cross((v0 - v1).normalized, (v0 - v2).normalized).normalized;
            Vector3 pos = gameObject.transform.position;
            pos += normal;

            RabbitObjectType currentType = GetObjectType(CurrentObject);
            // Non-tile objects may only go on an upward face, while tiles may be added on any
            // side.
            if(currentType != RabbitObjectType.Tile && normal != Vector3.up) {
                return;
            }

            if(AddNewObject(pos) == null) {
                return;
            }
        }

        public void Replace(RaycastHit hit) {
            if(CurrentObject == null) {
                return;
            }

            RabbitObjectType currType = GetObjectType(CurrentObject);

            GameObject gameObject = hit.collider.gameObject;
            RabbitObjectType hitType = GetObjectType(gameObject);

            // Replacement is allowed only between objects of the same type. The old data is
            // cloned, so the index, position and SeqId are kept and only Id changes (and a
            // decoration's options).
            if( hitType != currType ) {
                return;
            }

            // Unregistering first frees the SeqId key in MapObjects that the cloned data reuses.
            RabbitObject baseObject = gameObject.GetComponent<RabbitObject>();
            DataClass.MapObjectData objectData = baseObject.MapObjectData;
            RemoveObject( baseObject );

            DataClass.MapObjectData newObjData = objectData.Clone();
            DataClass.ObjectData currentObjectData = GetObjectData( CurrentObject.name );
            newObjData.Id = currentObjectData.ID;
            // A decoration loads the prefab its options name, so it records its own, as in
            // CreateObject.
            if( currentObjectData.SubType == StaticObject.StaticType.Decoration.ToString() ) {
                newObjData.Options = new string[] { CurrentObject.name };
            }
            GameObject newObj = ReplaceObject( newObjData );
            // On success, only the old scene object remains to be destroyed.
            if( newObj ) {
                
                DestroyImmediate( gameObject );
            } else {
                // The old object, already unregistered, is loaded back from its data, so a failed
                // replace loses nothing from saves and clears.
                DestroyImmediate( gameObject );
                LoadObject( objectData );
            }
        }

        /// <summary>
        /// Records the owner's SeqId for reuse, unregisters it, and destroys the game object of the
        /// collider that was hit.
        /// </summary>
        public void Remove(RaycastHit hit) {
            RabbitObject baseObject = GetBaseObject( hit.collider.gameObject );
            if( baseObject != null ) {
                RemovedSeqIds.Add( baseObject.GetSeqId() );
                RemoveObject( baseObject );
                DestroyImmediate( hit.collider.gameObject );
            } else {
            }
        }

        /// <summary>
        /// Accepts x in [0, Width), z in [0, Height) and y of 0 or more, with no upper floor limit.
        /// With Width 7, x = 7 is rejected.
        /// </summary>
        bool IsValidPosition(Vector3 pos) {
            if(pos.x < 0 || Width <= pos.x) {
                return false;
            }

            if(pos.z < 0 || Height <= pos.z) {
                return false;
            }

            if(pos.y < 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unregisters by SeqId. Tiles also leave TileMgr, then the object is told to die.
        /// </summary>
        void RemoveObject(RabbitObject baseObj) {
            RabbitObjectMgr.MapObjects.Remove(baseObj.GetSeqId());
            if( baseObj.GetObjectType() == RabbitObjectType.Tile ) {
                TileMgr.RemoveTile( baseObj.GetIndex() );
            }
            baseObj.Die();
        }

        GameObject AddNewObject( Vector3 pos ) {
            return CreateObject( pos );
        }

        GameObject ReplaceObject( DataClass.MapObjectData data ) {
            return LoadObject( data );
        }

        /// <summary>
        /// A null instance, a destroyed game object or failed collider setup logs the failure and
        /// returns null. Callers treat null as failure.
        /// </summary>
        GameObject LoadObject(DataClass.MapObjectData data) {
            RabbitObject instance = RabbitObjectMgr.LoadObject( data );

            if(instance != null) {
                GameObject instanceObj = instance.GameObject;
                if(instanceObj) {
                    if( AddCollider(instance.GameObject) ) {
                        return instanceObj;
                    }
                }
            }
            Debug.Log("오브젝트 초기화에 실패했습니다.");

            return null;
        }

        GameObject CreateObject( Vector3 pos ) {
            if( IsValidPosition( pos ) == false ) {
                Debug.Log("지정된 맵의 가로 세로 범위를 벗어나는 추가는 할 수 없습니다.");
                return null;
            }

            DataClass.ObjectData currentObjectData = GetObjectData( CurrentObject.name );
            int index = currentObjectData.Type == RabbitObjectType.Tile ? GetIndexByTilePosition( pos ) : GetIndexByPosition( pos );

            // The stacking rule is checked before GetSeqId, so a rejected tile consumes no id.
            if( currentObjectData.Type == RabbitObjectType.Tile && TileMgr.IsStackedTile( index ) ) {
                Debug.Log( "x 높이 이상 연속해서 쌓이도록 타일을 놓을 수 없습니다." );
                return null;
            }

            DataClass.MapObjectData data;
            data = new DataClass.MapObjectData();
            data.Id = currentObjectData.ID;
            data.SeqId = GetSeqId();
            data.Index = currentObjectData.Type == RabbitObjectType.Tile ? GetIndexByTilePosition( pos ) : GetIndexByPosition( pos );
            data.Position = ClassSerializer.ToJson<Point3>( new Point3( pos ) );
			// A decoration loads the prefab its options name, so the chosen prefab's name is
			// recorded.
			if ( currentObjectData.SubType == StaticObject.StaticType.Decoration.ToString() ) {
                data.Options = new string[] { CurrentObject.name };
            }

            return LoadObject( data );
        }

        /// <summary>
        /// Freed ids are reused smallest first. With RemovedSeqIds {5, 2} and the counter at 9,
        /// calls return 2, 5 and then 10.
        /// </summary>
        int GetSeqId() {
            int id = -1;
            if( 0 < RemovedSeqIds.Count ) {
                RemovedSeqIds.Sort(delegate(int lhs, int rhs) {
                    return lhs.CompareTo(rhs);
                });

                id = RemovedSeqIds[0];
                RemovedSeqIds.RemoveAt( 0 );
            } else {
                ++GlobalSequenceId;
                id = GlobalSequenceId;
            }
            return id;
        }

        /// <summary>
        /// Ensures a MeshCollider, whose mesh Add reads to find the hit face. BoxColliders are
        /// removed except on TriggerZone objects.
        /// </summary>
        bool AddCollider(GameObject obj) {
            if(obj == null) {
                return false;
            }
            if(obj.GetComponent<MeshCollider>() == null) {
                obj.AddComponent<MeshCollider>();
            }

            BoxCollider[] newCols = obj.GetComponents<BoxCollider>();
            if(newCols != null && 0 < newCols.Length) {
                RabbitObject rabbitObj = obj.GetComponent<RabbitObject>();
                if( rabbitObj.GetSubType() != StaticObject.StaticType.TriggerZone.ToString() ) {
                    for(int index = 0; index < newCols.Length; ++index ) {
                        DestroyImmediate( newCols[ index ] );
                    }
                }
            }

            return true;
        }
    }
}
