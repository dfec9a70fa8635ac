/*
 * Builds the map and keeps track of every object in it while the game runs. CreateMap loads the
 * map's data and creates each object through LoadObject. LoadObject picks a prefab path by type
 * and hands the prefab to InitTile, InitStaticObject or InitDynamicObject. These place the object,
 * register it in MapObjects by sequence id, and add it to an update list. Once all objects exist,
 * each non-tile object is parented to and reserved on its tile, and tile AO is applied.
 * ManagedUpdate drives the update lists every frame, and Spawn adds objects during play under a
 * fresh sequence id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataClass;
using Common;

namespace RB
{
    public static class RabbitObjectMgr
    {
        /// <summary>
        /// Returned by GetValidSeqId for ids not in MapObjects; AddDeadObject skips objects with
        /// this id.
        /// </summary>
        public const int InvalidSeqId = -1;

        /// <summary>
        /// Every initialised object, keyed by sequence id. InitRabbitObject adds entries and
        /// DeadObject removes them.
        /// </summary>
        public static Dictionary<int, RabbitObject> MapObjects = new Dictionary<int, RabbitObject>();
        public static Dictionary<EffectKey, GameObject> Effects = new Dictionary<EffectKey, GameObject>();

        /// <summary>
        /// Per-frame update lists. Tiles and statics are added only when they have a component,
        /// while every dynamic object is added.
        /// </summary>
        public static List<RabbitObject> UpdateTiles = new List<RabbitObject>();
        public static List<RabbitObject> UpdateDynamics = new List<RabbitObject>();
        public static List<RabbitObject> UpdateStatics = new List<RabbitObject>();

        /// <summary>
        /// Objects that have died, keyed by sequence id, with at most one entry per id.
        /// </summary>
        public static Dictionary<int, RabbitObject> DeadObjects = new Dictionary<int, RabbitObject>();

        public static MapProperty MapProperty;
        public static Transform MapRoot;
    
        /// <summary>
        /// The order is fixed: tiles first, then the player's object while the game is playing,
        /// then dynamics, then statics.
        /// </summary>
        public static void ManagedUpdate()
        {
            for (var i = 0; i < UpdateTiles.Count; ++i)
            {
                UpdateTiles[i].ManagedUpdate();
            }

            if (GameMgr.IsPlay())
            {
                if (Mediator.Player)
                {
                    Mediator.Player.PlayerObject.ManagedUpdate();
                }
            }

            for (var i = 0; i < UpdateDynamics.Count; ++i)
            {
                UpdateDynamics[i].ManagedUpdate();
            }

            for (var i = 0; i < UpdateStatics.Count; ++i)
            {
                UpdateStatics[i].ManagedUpdate();
            }
        }

        /// <summary>
        /// The world reset happens at once, and everything else waits until the map has loaded and
        /// the callback runs. Tiles are built here too but trigger neither callback. onDynamic is
        /// optional.
        /// </summary>
        public static IEnumerator CreateMap(MapData mapData, Action<RabbitObject> onStatic, Action<RabbitObject> onDynamic = null)
        {
            GameWorld.Reset();

            yield return MapProperty.LoadMap(mapData.ResourceName, (mapProperty, mapObjDatas) => {
                MapProperty = mapProperty;

                for (int i = 0; i < mapObjDatas.Count; ++i)
                {
                    var obj = LoadObject(mapObjDatas[i]);
                    if (obj != null)
                    {
                        switch (obj.GetObjectType())
                        {
                            case RabbitObjectType.Static:
                                if (onStatic != null)
                                {
                                    onStatic(obj);
                                }
                                break;
                            case RabbitObjectType.Dynamic:
                                if (onDynamic != null)
                                {
                                    onDynamic(obj);
                                }
                                break;
                        }
                    }
                }

                mapObjDatas.Clear();

                // This must run after every object has been loaded, because it looks up each
                // object's tile by index.
                RegisterObjectsToTile();

                // Apply Ambient Occlusion
                TileMgr.ApplyTilesAO();
            });
        }

        public static void Clear()
        {
            EffectMgr.Clear();
            TileMgr.Clear();
            UpdateTiles.Clear();
            UpdateStatics.Clear();
            UpdateDynamics.Clear();
            DeadObjects.Clear();
            MapObjects.Clear();
        }

        /// <summary>
        /// Removes the object from the live map and records it as dead.
        /// </summary>
        public static void DeadObject(RabbitObject obj)
        {
            MapObjects.Remove(obj.GetSeqId());
            AddDeadObject(obj);
        }

        public static void AddDeadObject(RabbitObject obj)
        {
            var seqId = obj.GetSeqId();

            // Objects carrying InvalidSeqId are never recorded.
            if (InvalidSeqId == seqId)
            {
                return;
            }

            // Check if the object already exists in the dictionary
            if (DeadObjects.ContainsKey(seqId))
            {
                return;
            }

            // Add the object to the dead objects dictionary
            DeadObjects.Add(seqId, obj);
        }

        /// <summary>
        /// Resource folders come from the client config. A prefab path is one of these folders
        /// followed by a resource name.
        /// </summary>
        public static string TilePath
        {
            get { return GameMgr.ClientConfigData.GetResourcePath(ResourcePath.TilePath); }
        }

        public static string StaticPath
        {
            get { return GameMgr.ClientConfigData.GetResourcePath(ResourcePath.StaticPath); }
        }

        public static string DynamicPath
        {
            get { return GameMgr.ClientConfigData.GetResourcePath(ResourcePath.DynamicPath); }
        }

        public static string MiscPath
        {
            get { return GameMgr.ClientConfigData.GetResourcePath(ResourcePath.MiscPath); }
        }

        /// <summary>
        /// Unknown ids return null.
        /// </summary>
        public static RabbitObject GetObjectBySeqId(int seqId)
        {
            if (MapObjects.ContainsKey(seqId))
            {
                return MapObjects[seqId];
            }

            return null;
        }

        public static int GetValidSeqId(int seqId)
        {
            if (!MapObjects.ContainsKey(seqId))
            {
                return InvalidSeqId;
            }

            return seqId;
        }

        /// <summary>
        /// Returns the highest sequence id in MapObjects. On an empty dictionary, Aggregate throws
        /// InvalidOperationException.
        /// </summary>
        public static int GetLastSeqId()
        {
            return MapObjects.Aggregate((lhs, rhs) => lhs.Key < rhs.Key ? rhs : lhs).Key;
        }

        public static string GetTypePath(RabbitObjectType type)
        {
            switch (type)
            {
                case RabbitObjectType.Tile:
                    return TilePath;
                case RabbitObjectType.Static:
                    return StaticPath;
                case RabbitObjectType.Dynamic:
                    return DynamicPath;
                case RabbitObjectType.Misc:
                    return MiscPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Loads the prefab synchronously according to the object's data type. Decorations use the
        /// prefab name stored in their options instead of the data's resource name. Misc and other
        /// types load nothing and return null, and so does any branch where no prefab was loaded.
        /// </summary>
        public static RabbitObject LoadObject(MapObjectData data)
        {
            var objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(data.Id);
            RabbitObject obj = null;
            GameObject go = null;

            switch (objectData.Type)
            {
                case RabbitObjectType.Tile:
                    go = ResourceMgr.LoadPrefab(TilePath + objectData.ResourceName, null, false);
                    InitTile(data, go, ref obj);
                    break;
                case RabbitObjectType.Static:
                {
                    string path = StaticPath;

                    bool isDecoration = objectData.SubType == StaticObject.StaticType.Decoration.ToString();
                    path += isDecoration ? Decoration.GetResourceName(data.Options) : objectData.ResourceName;

                    go = ResourceMgr.LoadPrefab(path, null, false);
                    InitStaticObject(data, go, ref obj);
                }
                break;
                case RabbitObjectType.Dynamic:
                    go = ResourceMgr.LoadPrefab(DynamicPath + objectData.ResourceName, null, false);
                    InitDynamicObject(data, go, ref obj);
                    break;
            }

            return obj;
        }

        /// <summary>
        /// The coroutine form of LoadObject. It waits for each prefab on the Persistent instance
        /// and passes the result, which may be null, to onLoadComplete. Unlike LoadObject, it loads
        /// dynamic prefabs by SubType rather than ResourceName.
        /// </summary>
        public static IEnumerator LoadObjectAsync(MapObjectData data, Action<RabbitObject> onLoadComplete)
        {
            var objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(data.Id);
            RabbitObject baseObj = null;
            GameObject obj = null;

            switch (objectData.Type)
            {
                    case RabbitObjectType.Tile:
                        yield return Persistent.Instance.StartCoroutine(ResourceMgr.LoadPrefabAsync(TilePath + objectData.ResourceName, 
                            (loadedObj) => { obj = loadedObj; }));
                        InitTile(data, obj, ref baseObj);
                        break;
                    case RabbitObjectType.Static:
                    {
                        string path = StaticPath;

                        bool isDecoration = objectData.SubType == StaticObject.StaticType.Decoration.ToString();
                        path += isDecoration ? Decoration.GetResourceName(data.Options) : objectData.ResourceName;

                        yield return Persistent.Instance.StartCoroutine(ResourceMgr.LoadPrefabAsync(path, 
                            (loadedObj) => { obj = loadedObj; }));
                        InitStaticObject(data, obj, ref baseObj);
                    }
                    break;
                    case RabbitObjectType.Dynamic:
                        yield return Persistent.Instance.StartCoroutine(ResourceMgr.LoadPrefabAsync(DynamicPath + objectData.SubType,
                                (loadedObj) => { obj = loadedObj; }));
                        InitDynamicObject(data, obj, ref baseObj);
                        break;
            }

            onLoadComplete(baseObj);
        }

        /// <summary>
        /// The object enters MapObjects before AddTile runs, so it is registered there even if
        /// TileMgr rejects it. Only when AddTile succeeds are the tile's waypoint indices from
        /// every roam road registered against it, and only then, if it has a component, does it
        /// join UpdateTiles.
        /// </summary>
        static void InitTile(MapObjectData data, GameObject go, ref RabbitObject obj)
        {
            if (GetBaseObject(go, ref obj))
            {
                InitRabbitObject(data, go);

                if (AddTile(data.Index, go))
                {
                    if (data.HasRoamRoads())
                    {
                        for (var i = 0; i < data.RoamRoads.Length; ++i)
                        {
                            for (var j = 0; j < data.RoamRoads[i].WayPoints.Length; ++j)
                            {
                                var wayPointIndex = data.RoamRoads[i].WayPoints[j].Index;
                                TileMgr.AddRoamingRoute(wayPointIndex, obj);
                            }
                        }
                    }

                    if (obj.HasComponent())
                    {
                        UpdateTiles.Add(obj);
                    }
                }
                else
                {

                }
            }
        }

        static void InitStaticObject(MapObjectData data, GameObject obj, ref RabbitObject baseObj)
        {
            if (obj == null)
            {
                return;
            }

            if (GetBaseObject(obj, ref baseObj))
            {
                InitRabbitObject(data, obj);

                if (baseObj.HasComponent())
                {
                    UpdateStatics.Add(baseObj);
                }
            }
        }

        static void InitDynamicObject(MapObjectData data, GameObject obj, ref RabbitObject baseObj)
        {
            if (obj == null)
            {
                return;
            }

            if (GetBaseObject(obj, ref baseObj))
            {
                InitRabbitObject(data, obj);
                UpdateDynamics.Add(baseObj);
            }
        }

        /// <summary>
        /// Returns true whenever the GameObject exists, even when it has no RabbitObject; in that
        /// case baseObj is set to null.
        /// </summary>
        static bool GetBaseObject(GameObject obj, ref RabbitObject baseObj)
        {
            if (obj != null)
            {
                baseObj = obj.GetComponent<RabbitObject>();
                if (baseObj == null)
                {

                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false when the object has no Tile component; otherwise it returns what
        /// TileMgr.AddTile returns.
        /// </summary>
        static bool AddTile(int index, GameObject obj)
        {
            var tile = obj.GetComponent<Tile>();
            if (tile == null)
            {
                return false;
            }

            return TileMgr.AddTile(index, tile);
        }

        /// <summary>
        /// Position and rotation are read from JSON Point3 values. A missing rotation is written
        /// back into data as zero. The object is parented under MapRoot and activated before
        /// InitMapObject runs. MapObjects.Add throws ArgumentException if the sequence id is
        /// already in use.
        /// </summary>
        public static void InitRabbitObject(MapObjectData data, GameObject obj)
        {
            var position = ClassSerializer.JsonTo<Point3>(data.Position);

            if (string.IsNullOrEmpty(data.Rotation))
            {
                data.Rotation = "{\"x\":0,\"y\":0,\"z\":0}";
            }

            var rotation = ClassSerializer.JsonTo<Point3>(data.Rotation);

            obj.transform.SetParent(MapRoot);
            obj.SetActive(true);

            var baseObj = obj.GetComponent<RabbitObject>();
            baseObj.SetPosition(position.ToVector3());
            baseObj.Transform.rotation = Quaternion.Euler(rotation.ToVector3());
            baseObj.InitMapObject(data);

            MapObjects.Add(baseObj.GetSeqId(), baseObj);
        }

        /// <summary>
        /// Tiles are skipped. Each other object whose tile index resolves is parented under that
        /// tile and added to it as a reserver; an object whose tile is missing stays under MapRoot.
        /// </summary>
        public static void RegisterObjectsToTile()
        {
            var objects = MapObjects.GetEnumerator();

            while (objects.MoveNext())
            {
                var current = objects.Current.Value;
                if (current.GetObjectType() == RabbitObjectType.Tile)
                {
                    continue;
                }

                var tileIndex = current.MapObjectData.Index;
                var tile = TileMgr.GetTile(tileIndex);

                if (tile != null)
                {
                    current.Transform.SetParent(tile.Transform);
                    tile.AddReserver(current);
                }
            }
        }

        /// <summary>
        /// The new id is one above the highest in use; for example, ids 1 to 40 give 41. Unlike map
        /// loading, the object becomes a listener on its tile rather than a reserver, and a dynamic
        /// object also takes that tile as both its current and last target.
        /// </summary>
        public static void Spawn(MapObjectData mapObjectData)
        {
            mapObjectData.SeqId = GetLastSeqId();
            mapObjectData.SeqId++;

            var rabbitObject = LoadObject(mapObjectData);

            var tileIndex = rabbitObject.MapObjectData.Index;
            var tile = TileMgr.GetTile(tileIndex);

            if (tile != null)
            {
                tile.AddListener(rabbitObject);
                rabbitObject.Transform.SetParent(tile.Transform);
                var dynamicObject = rabbitObject.GameObject.GetComponent<DynamicObject>();
                if (dynamicObject)
                {
                    dynamicObject.SetTargetTile(tile);
                    dynamicObject.SetLastTargetTile(tile);
                }
            }

            // Spawned after Mediator.Play, so the object gets its own GameReady and GameStart.
            rabbitObject.DispatchMessage("GameReady");
            rabbitObject.DispatchMessage("GameStart");
        }

        /// <summary>
        /// Replaces the data's object id with the one from a random skin entry. Random.Range with
        /// int bounds excludes the maximum, so the index stays within the data count when that
        /// count is positive.
        /// </summary>
        public static void RandomSpawn(MapObjectData mapObjectData)
        {
            var index = UnityEngine.Random.Range(0, GameMgr.DataMgr.SkinDataMgr.GetDataCount());
            mapObjectData.Id = GameMgr.DataMgr.SkinDataMgr.GetDataByIndex(index).ObjectId;
            Spawn(mapObjectData);
        }
    }
}
