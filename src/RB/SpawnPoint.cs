/*
 * Decoration that creates an object on GameStart, placed with a copy of this point's map data. It
 * spawns a random object when IsRandom is set, and otherwise the object whose id is SpawnObjectId.
 */
using UnityEngine;

namespace RB
{
    /// <summary>
    /// 스폰 지점.
    /// 
    /// 게임 시작 시 지정된(또는 무작위) 객체를 생성.
    /// </summary>
    public class SpawnPoint : Decoration
    {
        public MeshRenderer Model;

        [Header("Spawn Option")]
        public bool IsRandom;

        public int SpawnObjectId;

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "GameStart":
                    {
                        StartCoroutine(Spawn());
                        break;
                    }
            }
        }

        private System.Collections.IEnumerator Spawn()
        {
            yield return null;

            // In the map edit scene nothing happens, so the marker model stays visible and the
            // point stays awake. Elsewhere the model is hidden, and the point sleeps after
            // spawning.
            if (Persistent.SceneMgr.CurrentScene.GetSceneType() != SceneType.MapEditScene.ToString())
            {
                Model.enabled = false;

                var objData = MapObjectData.Clone();
                // The spawn point's own options (its prefab name) are not the spawned object's.
                objData.Options = null;

                if (IsRandom)
                {
                    RabbitObjectMgr.RandomSpawn(objData);
                }
                else
                {
                    objData.Id = SpawnObjectId;
                    RabbitObjectMgr.Spawn(objData);
                }

                ReserveSleep();
            }
        }
    }
}
