/*
 * Builds the player when a level starts. The current skin decides which prefab is loaded: a
 * Dynamic skin object is loaded as its own prefab, while any other skin lends its mesh and
 * materials to the configured base player prefab. The result is then set up as the controllable
 * player object, registered with Mediator, wired to the ActionPad, and handed to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataClass;
using Object = UnityEngine.Object;
using UnityEngine;

namespace RB
{
	public class Player : MonoBehaviour
	{
		public DynamicObject PlayerObject;
		public ActionPad ActionPad;
		public DirectionType DirectionType;
		public AudioListener AudioListener;

		public IEnumerator Init(int startIndex, Action< DynamicObject > onCreate)
		{
			// get skin data
			var skinId = GameMgr.AccountMgr.GetCurrentSkinId();
			var skinData = GameMgr.DataMgr.SkinDataMgr.GetData( skinId );
			var objData = GameMgr.DataMgr.ObjectDataMgr.GetData( skinData.ObjectId );
			GameObject obj = null;
			switch( objData.Type )
			{
				case RabbitObjectType.Dynamic :
					var resourcePath = RabbitObjectMgr.GetTypePath( objData.Type ) + objData.ResourceName;
					yield return StartCoroutine( ResourceMgr.LoadPrefabAsync( resourcePath, (loadedObj) => { obj = loadedObj; }) );
					break;
				default:
					// The temporary skin object is used only as a mesh and material source and is
					// destroyed right after copying.
					var skin = RBUtil.CreateObject( skinData.ObjectId );
					var rabbitData = GameMgr.DataMgr.ObjectDataMgr.GetData( GameMgr.ClientConfigData.PlayerBaseObjectId );
					var basePath = RabbitObjectMgr.GetTypePath( rabbitData.Type ) + rabbitData.ResourceName;
					yield return StartCoroutine( ResourceMgr.LoadPrefabAsync( basePath, (loadedObj) => { obj = loadedObj; }) );
					obj.GetComponent<MeshFilter>().mesh = skin.GetComponent<MeshFilter>().mesh;
					obj.GetComponent<MeshRenderer>().materials = skin.GetComponent<MeshRenderer>().materials;
					Object.DestroyImmediate( skin );
					break;   
			}
			PlayerObject = obj.GetComponent< DynamicObject >();
			CPlayer component = new CPlayer(); 
			component.SetKey( "Player" );
			PlayerObject.AddComponent( component );
			PlayerObject.SetIndex( startIndex );
			PlayerObject.SetObjectData( objData.ID );
			PlayerObject.SetMapObjectData( new DataClass.MapObjectData { Id = objData.ID } );
			PlayerObject.OnInitFinished();
			PlayerObject.SetDefaultPosition(); 
			// Passing false keeps the listener's local offset, so it follows the player's
			// transform.
			AudioListener.transform.SetParent( PlayerObject.Transform, false );
			Mediator.Player = this;
			ActionPad.OnInput = () => 
			{
				component.Move( ActionPad.Direction ); 
			};
			// Runs last, so the caller receives a fully configured object.
			onCreate( PlayerObject );
		} 
	}
}
