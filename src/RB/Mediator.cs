/*
 * Holds static state that scenes share: the last lobby menu, the last map data, and the current
 * scene and player. It also owns a thumbnail target texture sized to the UI resolution. Play moves
 * the game to the Play state, broadcasts readiness and start messages to every map object, and
 * then initialises tile arrival.
 */
using System.Collections.Generic;

using UnityEngine;

namespace RB
{
    public static class Mediator
    {
        public static LobbyScene.MainMenu LastMenu;

        public static DataClass.MapData LastMapData = default;
        public static RB.RabbitScene RabbitScene = null;
        public static RB.Player Player = null;

        public static int GoldSpawn = 0;

        #region EveryplayThumbTexture
        public static Texture2D EveryplayThumbTexture2D = null;

        public static void InitEveryplayThumbTexture()
        {
            // Created only once; later calls keep the existing texture even if the UI size has
            // changed.
            if (null == EveryplayThumbTexture2D)
            {
                int ThumbnailWidth = (int)ResolutionMgr.UISize.x;
                int ThumbnailHeight = (int)ResolutionMgr.UISize.y;
                // ARGB32 without mipmaps, clamped at the edges.
                EveryplayThumbTexture2D = new Texture2D(ThumbnailWidth, ThumbnailHeight, TextureFormat.ARGB32, false);
                EveryplayThumbTexture2D.wrapMode = TextureWrapMode.Clamp;
                Everyplay.SetThumbnailTargetTexture(EveryplayThumbTexture2D);
            }
        }

        public static void Terminate()
        {
            Object.DestroyImmediate(EveryplayThumbTexture2D);
        }
        #endregion EveryplayThumbTexture

        public static void Play()
        {
            GameMgr.SetGameState(GameMgr.GameState.Play);

            // Two separate loops, so every map object has received GameReady before any of them
            // receives GameStart.
            foreach (KeyValuePair<int, RabbitObject> pair in RabbitObjectMgr.MapObjects)
            {
                pair.Value.DispatchMessage("GameReady");
            }

            foreach (KeyValuePair<int, RabbitObject> pair in RabbitObjectMgr.MapObjects)
            {
                pair.Value.DispatchMessage("GameStart");
            }

            // Runs only after every object has received GameStart.
            TileMgr.InitArrive();
        }

        public static void AddStepsCount()
        {
            // RabbitScene must already be set, since this dereferences it.
            RabbitScene.AddStepsCount();
        }

        public static void WorldIndexChanged()
        {
            // Does nothing when no player is set. No sender: the world changed, the player took no step.
            if (Player)
            {
                Player.PlayerObject.DispatchMessage("IndexChanged");
            }
        }

        public static bool CanBlind = true;
    }
}
