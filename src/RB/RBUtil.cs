/*
 * Static helpers that resolve the account's current map and skin data and map items to object ids,
 * name text ids and icon textures. Other helpers load object prefabs, set layers on a hierarchy
 * and load map preview textures. The data lookups treat ID 0 as missing data. GlobalKeyInput
 * handles Escape: it closes the top popup, or falls back to a scene-specific action such as a quit
 * confirmation, going back, or pausing the game.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using MiniJSON;

using Common;


namespace RB
{
    public static class RBUtil
    {
        public static DataClass.MapData GetCurrentMapData()
        {
            int MapId = GameMgr.AccountMgr.GetCurrentMapId();
            return GameMgr.DataMgr.MapDataMgr.GetData(MapId);
        }

        public static DataClass.SkinData GetCurrentSkinData()
        {
            int SkinId = GameMgr.AccountMgr.GetCurrentSkinId();
            return GameMgr.DataMgr.SkinDataMgr.GetData(SkinId);
        }

        [System.Obsolete]
        public static void GetMapProperty(int mapId, out DataClass.MapProperty mapProperty)
        {
            // Stays null when the text asset is missing or its JSON is not a list.
            mapProperty = null;

            DataClass.MapData MapData = GameMgr.DataMgr.MapDataMgr.GetData(mapId);

            string MapPath = "MapData/" + MapData.ResourceName;
            TextAsset Map = Resources.Load(MapPath) as TextAsset;

            if (Map)
            {
                IList MapDataList = Json.Deserialize(Map.text) as IList;

                if (MapDataList == null)
                {
                    return;
                }

                // The first list element is itself a JSON string holding the map property; a
                // non-string element passes null on.
                ClassSerializer.JsonTo(MapDataList[0] as string, out mapProperty);
            }
        }

        public static GameObject CreateObject(DataClass.ObjectData data)
        {
            // ID 0 means missing object data, so nothing is loaded.
            if (data.ID == 0)
            {
                return null;
            }

            // The path is the folder for the object's type followed by its resource name.
            return ResourceMgr.LoadPrefab(RabbitObjectMgr.GetTypePath(data.Type) + data.ResourceName);
        }

        public static GameObject CreateObject(int objectId)
        {
            DataClass.ObjectData data = GameMgr.DataMgr.ObjectDataMgr.GetData(objectId);
            return CreateObject(data);
        }

        public static void SetLayerRecursive(Transform trans, int layerId)
        {
            // The loop sets each child and recurses only into children that have children of their
            // own. Every descendant ends up on layerId, and some are set twice.
            trans.gameObject.layer = layerId;

            foreach (Transform child in trans)
            {
                child.gameObject.layer = layerId;

                if (0 < child.childCount)
                {
                    SetLayerRecursive(child, layerId);
                }
            }
        }

        // 아이템의 종류를 리턴해줍니다. 없는 아이템의 경우 None을 리턴합니다.
        public static DataClass.ItemData.ItemType GetItemType(int itemId)
        {
            DataClass.ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(itemId);

            if (itemData.ID == 0)
            {
                return DataClass.ItemData.ItemType.None;
            }

            return itemData.Type;
        }

        public static int GetItemObjectId(DataClass.ItemData itemData)
        {
            // -1 for items with no type, which CreateObject(int) then looks up as an object id.
            if (DataClass.ItemData.ItemType.None == itemData.Type)
            {
                return -1;
            }

            // GachaBox and Skin items resolve their object id through their own tables; every
            // other type uses TypeItemId as the object id itself.
            switch (itemData.Type)
            {
                case DataClass.ItemData.ItemType.GachaBox:
                    return GameMgr.DataMgr.GachaBoxDataMgr.GetData(itemData.TypeItemId).ObjectId;
                case DataClass.ItemData.ItemType.Skin:
                    return GameMgr.DataMgr.SkinDataMgr.GetData(itemData.TypeItemId).ObjectId;
                default:
                    return itemData.TypeItemId;
            }
        }

        public static int GetItemNameId(DataClass.ItemData itemData)
        {
            // Skin and GachaBox items with missing data break out and return 0; every other type
            // returns the item's own NameId.
            switch (itemData.Type)
            {
                case DataClass.ItemData.ItemType.Skin:
                    {
                        DataClass.SkinData skinData = GameMgr.DataMgr.SkinDataMgr.GetData(itemData.TypeItemId);

                        if(skinData.ID != 0)
                        {
                            return GameMgr.DataMgr.ObjectDataMgr.GetData(skinData.ObjectId).NameId;
                        }
                    }
                    break;
                case DataClass.ItemData.ItemType.GachaBox:
                    {
                        DataClass.GachaBoxData gachaData = GameMgr.DataMgr.GachaBoxDataMgr.GetData(itemData.TypeItemId);

                        if(gachaData.ID != 0)
                        {
                            return gachaData.NameId;
                        }
                    }
                    break;
                default:
                    return itemData.NameId;
            }
            return 0;
        }

        // 아이템 클래스를 이용해서 아이콘 리소스를 반환합니다.
        public static Texture2D CreateItemIcon(DataClass.ItemData data)
        {
            if (DataClass.ItemData.ItemType.None == data.Type)
            {
                return null;
            }


            // Misc items load by icon name; every other type ends up at an object icon.
            switch (data.Type)
            {
                case DataClass.ItemData.ItemType.Misc:
                    return CreateMiscIcon(data.IconName);
                case DataClass.ItemData.ItemType.GachaBox:
                    return CreateGachaBoxIcon(data.TypeItemId);
                case DataClass.ItemData.ItemType.Skin:
                    return CreateSkinIcon(data.TypeItemId);
                default:
                    return CreateObjectIcon(data.TypeItemId);
            }
        }

        public static Texture2D CreateMiscIcon(string iconName)
        {
            string PathFormat = GameMgr.ClientConfigData.GetResourcePath(DataClass.ResourcePath.ItemIconPathAssetBundle);
            // The configured format takes the icon name as its only argument.
            string Path = string.Format(PathFormat, iconName);
            return ResourceMgr.LoadTexture2D(Path);
        }

        public static Texture2D CreateSkinIcon(int skinId)
        {
            DataClass.SkinData data = GameMgr.DataMgr.SkinDataMgr.GetData(skinId);
            // Unlike CreateGachaBoxIcon, a missing skin returns null instead of looking up an
            // icon.
            if (data.ID == 0)
            {
                return null;
            }

            return CreateObjectIcon(data.ObjectId);
        }

        public static Texture2D CreateGachaBoxIcon(int gachaBoxId)
        {
            // No ID check here: the ObjectId of whatever the lookup returns is used as is.
            return CreateObjectIcon(GameMgr.DataMgr.GachaBoxDataMgr.GetData(gachaBoxId).ObjectId);
        }

        public static Texture2D CreateObjectIcon(int objectId)
        {
            string PathFormat = GameMgr.ClientConfigData.GetResourcePath(DataClass.ResourcePath.ObjectIconPathAssetBundle);

            DataClass.ObjectData objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(objectId);
            // The configured format gets the object's type as {0} and its resource name as {1}.
            string Path = string.Format(PathFormat, objectData.Type, objectData.ResourceName);

            return ResourceMgr.LoadTexture2D(Path);
        }


        public static void CreateMapPreviewIcon(DataClass.MapData data, System.Action<Texture2D> onLoadFinish)
        {
            // The coroutine runs on Persistent.Instance, so the caller need not be a
            // MonoBehaviour; onLoadFinish receives the texture.
            Persistent.Instance.StartCoroutine(CreateMapPreviewIconAsync(data, onLoadFinish));
        }

        public static IEnumerator CreateMapPreviewIconAsync(DataClass.MapData data, System.Action<Texture2D> onLoadFinish)
        {
            string MapPreviewPath = "Icon/Map/" + GameMgr.ClientConfigData.GetResourcePath(DataClass.ResourcePath.MapPreviewPath);
            // After formatting with the resource name, every ".png" in the path is removed.
            string FileName = string.Format(MapPreviewPath, data.ResourceName).Replace(".png", string.Empty);

            yield return ResourceMgr.LoadTexture2DAsync(FileName, onLoadFinish, true);
        }

        // 전역으로 필요한 ESC키 입력 체크.
        public static void GlobalKeyInput()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BasePopup Popup = BasePopup.Peek();

                // esc로 팝업을 닫을 수 있는 경우.
                if (Popup != null && !Popup.PopupEventHandler.IsPopDown)
                {
                    // esc로 닫히면 안 되는 팝업은 팝업을 열 때 프로퍼티를 보내주시면 됩니다. (ex. PopupUtil.OpenPopup(popupTemplate, BasePopup.PopupProperty.CanNotCancel);)
                    if (Popup.HasProperty(BasePopup.PopupProperty.CanNotCancel))
                    {
                    }
                    else
                    {
                        Popup.PopDown();
                    }
                }
                else // 팝업을 닫을 수 없는 상태이고 씬에 따른 종료 처리.
                {
                    // Enum.Parse throws if the current scene type string is not a SceneType name,
                    // and scene types not listed do nothing.
                    switch ((SceneType)System.Enum.Parse(typeof(SceneType), Persistent.SceneMgr.CurrentSceneType))
                    {
                        case SceneType.TitleScene:
                        case SceneType.LobbyScene:
                            ApplicationQuitPopup();
                            break;
                        case SceneType.GachaScene:
                        case SceneType.CreditsScene:
                            Persistent.SceneMgr.CurrentScene.PrevScene();
                            break;
                        case SceneType.RabbitScene:
                            // Requires Mediator.RabbitScene to be set.
                            Mediator.RabbitScene.Pause();
                            break;
                    }
                }
            }
        }

        public static void ApplicationQuitPopup()
        {
            // The quit confirmation is itself CanNotCancel, so while it is on top a further Escape
            // does nothing.
            Persistent.Instance.StartCoroutine(GeneralPopup.Popup(
                new GeneralPopupConstructor
                {
                    Type = GeneralPopup.GeneralPopupType.Select,
                    Property = BasePopup.PopupProperty.CanNotCancel,
                    Title = TextLoader.GetText("UI_Information"),
                    Content = TextLoader.GetText("UI_QuitDesc"),
                    OnOk = Persistent.Instance.ApplicationQuit
                }));
        }
    }
}
