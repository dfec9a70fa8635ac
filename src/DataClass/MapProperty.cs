/*
 * Models a tile map stacked in floors and answers grid questions about it by index arithmetic. A
 * cell's index is floor * Width * Height + row * Width + column, so with Width 4 and Height 3,
 * index 13 is floor 1, row 0, column 1. The neighbour, direction and distance helpers use only
 * that arithmetic and return -1 for a step off the grid; the nearest-tile search adds TileMgr
 * lookups on top of them. Static loaders read encrypted map text from Resources, parse it into a
 * MapProperty and its object list, and publish the property to RabbitObjectMgr. BlockedPosition
 * walks a 3D integer line between two cells using per-instance scratch arrays, asks TileMgr which
 * cells block sight, and clears that scratch before it returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataClass;
using RB;
using WebSocketSharp;

namespace DataClass
{

	[Common.ClassSerialize()]
	[System.Serializable]
	public class MapProperty
	{
        /// <summary>
        /// Marks "no position" in the traversal code: empty scratch slots hold it, and
        /// BlockedPosition returns it when nothing blocks the line.
        /// </summary>
        public readonly static Vector3 InvalidPosition = new Vector3(-1, -1, -1);
		public const int InvalidIndex = -1;

		public const float TileHeight = 1.0f;
		/// <summary>
		/// Axis numbers used to index Vector3 components and the three-entry traversal arrays,
		/// where 0, 1 and 2 select x, y and z.
		/// </summary>
		public const int Dx = 0;
		public const int Dy = 1;
		public const int Dz = 2;

		/// <summary>
		/// ResetTraverseDatas writes this into the int scratch arrays, and FirstBlocker skips any
		/// entry that is still -1.
		/// </summary>
		public const int DefaultValue = -1;

		/// <summary>
		/// Slot numbers into _sightArray and _sequenceArray; VoxelTraverse passes these same values
		/// 0 to 4 to RegistBlocked.
		/// </summary>
		public const int PosHead = 0;
		public const int PosDownLeft = 1;
		public const int PosDownRight = 2;
		public const int PosUpLeft = 3;
		public const int PosUpRight = 4;

		public string MapName = null;
		public int Width = 0;
		/// <summary>
		/// Width is the column count (index % Width), Height is the row count per floor, and
		/// MaxFloor is the number of floors.
		/// </summary>
		public int Height = 0;

		public int MaxFloor = 0;
		public MapProperty() { }
		/// <summary>
		/// These properties read and write the public fields directly and do not touch the cached
		/// AreaSize or MaxIndex values.
		/// </summary>
		public string MapNameProp
		{
			get{ return MapName; }
			set{ MapName = value; }
		}
		public int WidthProp
		{
			get{ return Width; }
			set{ Width = value; }	
		}
		public int HeightProp
		{
			get{ return Height; }
			set{ Height = value; }
		}

		public int MaxFloorProp
		{
			get{ return MaxFloor; }
			set{ MaxFloor = value; }
		}
 
		/// <summary>
		/// The value is computed on the first call and then cached, so changing Width or Height
		/// afterwards does not change it. If either is zero, every helper that takes a modulo or
		/// quotient by AreaSize throws DivideByZeroException.
		/// </summary>
		int? _areaSize = null;
		public int AreaSize()
		{
			if ( _areaSize != null ) return _areaSize.Value;
			_areaSize = Width * Height;
			return _areaSize.Value;
		}
 
		/// <summary>
		/// Cached like _areaSize and used as the exclusive upper bound in GetUp. With Width 4,
		/// Height 3 and MaxFloor 2 it is 24.
		/// </summary>
		int? _maxIndex = null;
		public int MaxIndex()
		{
			if ( _maxIndex != null ) return _maxIndex.Value;
			_maxIndex = Width * Height * MaxFloor;
			return _maxIndex.Value;
		}

		/// <summary>
		/// Forward means one row up on the same floor. The last row of any floor returns -1: with
		/// Width 4 and Height 3, index 13 is local 1 and gives 17, while 21 is local 9, which is at
		/// least 8, and gives -1.
		/// </summary>
		public int GetForward(int index)
		{
			if( index == - 1 ) return -1; 
			if( AreaSize() - Width <= ( index % AreaSize() ) ) return -1;
			return index + Width;
		}

		/// <summary>
		/// Row 0 of any floor returns -1. For example, 13 % 12 = 1 is below Width 4.
		/// </summary>
		public int GetBack(int index)
		{
			if( index == -1 ) return -1; 
			if( ( index % AreaSize() ) < Width ) return -1;
			return index - Width;
		}

		/// <summary>
		/// Column 0 returns -1. Only -1 is treated as "no index"; other negative input is not
		/// checked.
		/// </summary>
		public int GetLeft(int index)
		{
			if( index == -1 ) return -1; 
			if( ( index % Width ) == 0 ) return -1;
			return index - 1;
		}
		/// <summary>
		/// The diagonal helpers first step sideways and then forward or back, and return -1 if
		/// either step leaves the floor.
		/// </summary>
		public int GetLeftForward(int index)
		{
			int left = GetLeft( index );
			if ( left == - 1 ) return -1;
			return GetForward( left );
		}
		public int GetLeftBack(int index)
		{
			int left = GetLeft( index );
			if ( left == - 1 ) return -1;
			return GetBack( left );
		}
		/// <summary>
		/// The last column (Width - 1) returns -1.
		/// </summary>
		public int GetRight(int index)
		{
			if( index == -1 ) return -1; 
			if( ( index % Width ) == ( Width -1 ) ) return -1;
			return index + 1;
		}
		public int GetRightForward(int index)
		{
			int right = GetRight( index );
			if ( right == - 1 ) return -1;
			return GetForward( right );
		}
		public int GetRightBack(int index)
		{
			int right = GetRight( index );
			if ( right == - 1 ) return -1;
			return GetBack( right );
		}

		/// <summary>
		/// Adds one whole floor. With area 12 and MaxIndex 24, 13 gives 25, which is not below 24,
		/// so the result is -1.
		/// </summary>
		public int GetUp(int index)
		{
			if ( index == -1 ) return -1;
			int up = index + (Width * Height);
			return up < MaxIndex() ? up : -1;
		}

		/// <summary>
		/// Subtracts one floor, so 13 gives 1, while any index on floor 0 gives -1.
		/// </summary>
		public int GetDown(int index)
		{
			if ( index == -1 ) return -1;
			int down = index - (Width * Height);
			return -1 < down ? down : -1;
		}

		/// <summary>
		/// Dispatches to the single-step helpers; None and any other value give -1.
		/// </summary>
		public int GetDirectedIndex( DirectionType type, int index )
		{
			if ( index == -1 ) return -1;
			switch( type )
			{
			case DirectionType.Forward : return GetForward( index );
			case DirectionType.Back    : return GetBack   ( index );
			case DirectionType.Left    : return GetLeft   ( index );
			case DirectionType.Right   : return GetRight  ( index );
			case DirectionType.Up      : return GetUp     ( index );
			case DirectionType.Down    : return GetDown   ( index );
			default: return -1;
			}
		}

		/// <summary>
		/// Only meaningful for pairs that IsNear accepts. After dropping floors, a gap smaller than
		/// Width can only be the same-row neighbour (Right or Left); otherwise the gap equals Width
		/// (Forward or Back). With Width 4, 5→6 is Right and 5→9 is Forward.
		/// </summary>
		public DirectionType CalcNearDirection( int from, int to )
		{
			if ( IsNear(from, to) == false ) return DirectionType.None;
			from %= AreaSize();
			to %= AreaSize();
			
			if( from < to )	return ( ( to - from ) < Width ) ? DirectionType.Right : DirectionType.Forward;
			if( from > to )	return ( ( from - to ) < Width ) ? DirectionType.Left : DirectionType.Back;
			
			return DirectionType.None;
		}

		/// <summary>
		/// Floor numbers grow with the index, so when the floors differ, from &lt; to means the
		/// target is on a higher floor.
		/// </summary>
		public DirectionType CalcUpDownDirection( int from, int to )
		{
			return ( CalcHeightAbs( from ,to ) != 0 ) ? (from < to ? DirectionType.Up : DirectionType.Down ) : DirectionType.None;
		}

		/// <summary>
		/// A floor change takes priority. Only pairs on the same floor fall through to the
		/// horizontal check, and non-adjacent pairs there give None.
		/// </summary>
		public DirectionType CalcDirection( int from, int to )
		{
			DirectionType dir = CalcUpDownDirection( from, to ); 
			if ( dir == DirectionType.None )
			{
				dir = CalcNearDirection( from, to );
			}
			return dir;
		}

		/// <summary>
		/// Forward and Back lie along z and Left and Right along x. Up, Down and None give
		/// Vector3.zero.
		/// </summary>
		public static Vector3 GetVectorByDirection( DirectionType type )
		{
			switch( type ){
				case DirectionType.Forward :	return Vector3.forward; 
				case DirectionType.Back :		return Vector3.back; 
				case DirectionType.Right :		return Vector3.right; 	
				case DirectionType.Left :		return Vector3.left;
				default :
					return Vector3.zero;
			}
		}
		/// <summary>
		/// Returns the unit vector a quarter turn to the left of GetVectorByDirection's result as
		/// seen from above: Forward gives left, Right gives forward, Back gives right, Left gives
		/// back.
		/// </summary>
		public static Vector3 GetCrossVectorByDirection( DirectionType type )
		{
			switch( type ){
				case DirectionType.Forward :	return Vector3.left; 
				case DirectionType.Back :		return Vector3.right; 
				case DirectionType.Right :		return Vector3.forward; 	
				case DirectionType.Left :		return Vector3.back;
				default :
					return Vector3.zero;
			}
		}


		/// <summary>
		/// Floor number counted from 0, so 13 with area 12 gives floor 1.
		/// </summary>
		public int GetHeight( int index )
		{
			return ( index / AreaSize() ) + 0;
		}
		public int CalcHeightAbs( int from, int to )
		{
			return Math.Abs( CalcHeight( from, to ) );
		}
		/// <summary>
		/// Positive when from is on a higher floor than to; CalcHeightAbs above drops the sign, and
		/// 0 means the same floor.
		/// </summary>
		public int CalcHeight( int from, int to )
		{
			from = from / AreaSize();
			to= to / AreaSize();
			return ( from ) - ( to );

		}
		/// <summary>
		/// Compares floors only: Low when a's floor is below b's, High when above, Same otherwise.
		/// </summary>
		public IntCompare IsHigher( int a, int b )
		{
			a = a / AreaSize();
			b = b / AreaSize();
			
 			if ( a < b ) return IntCompare.Low;
			if ( b < a ) return IntCompare.High;

			return IntCompare.Same;
		}
 
		/// <summary>
		/// Floors are ignored. The result is true only for a same-row horizontal pair or a
		/// same-column pair in adjacent rows. With Width 4, cells 3 and 4 differ by 1 but sit in
		/// rows 0 and 1, so the result is false, and 1 and 13 reduce to the same cell, so it is
		/// also false.
		/// </summary>
		public bool IsNear(int a, int b)
		{
			a %= AreaSize();
			b %= AreaSize();
			int diff = Math.Abs( a - b );
			if( ( diff == 1 && a / Width == b / Width ) || diff == Width )
			{
				return true;	
			}
			return false;
		}


		/// <summary>
		/// Signature shared by the single-step helpers, so GetValidIndexByGaussian can keep walking
		/// in one direction.
		/// </summary>
		public delegate int IndexFunc( int index );
		/// <summary>
		/// Scratch list shared by every GetRandomNearIndex call and cleared before each call
		/// returns; its capacity of 10 matches the ten candidates added.
		/// </summary>
		List<int> _nearIndexList = new List<int>( 10 );
		/// <summary>
		/// For each of ten directions, starts one step away and lets GetValidIndexByGaussian search
		/// from there for an existing tile. It then returns the candidate with the smallest
		/// Distance to index, or -1 when all ten fail. No random source is used, so the same tile
		/// state gives the same result.
		/// </summary>
		public int GetRandomNearIndex( int index )
		{
			_nearIndexList.Add( GetValidIndexByGaussian( GetForward , GetForward( index ) ) );

			_nearIndexList.Add( GetValidIndexByGaussian( GetLeftForward , GetLeftForward( index ) ) );
			_nearIndexList.Add( GetValidIndexByGaussian( GetRightForward , GetRightForward( index ) ) );
			_nearIndexList.Add( GetValidIndexByGaussian( GetBack , GetBack( index ) ) );
			_nearIndexList.Add( GetValidIndexByGaussian( GetLeftBack , GetLeftBack( index ) ) );
			_nearIndexList.Add( GetValidIndexByGaussian( GetRightBack , GetRightBack( index ) ) );
			_nearIndexList.Add( GetValidIndexByGaussian( GetLeft , GetLeft( index ) ) );
			_nearIndexList.Add( GetValidIndexByGaussian( GetRight , GetRight( index ) ) );

			_nearIndexList.Add( GetValidIndexByGaussian( GetDown , GetDown( index ) ) );
			_nearIndexList.Add( GetValidIndexByGaussian( GetUp , GetUp( index ) ) );

			// A diff of 0 means nothing has been chosen yet, so the first candidate that is not -1
			// is always taken. After that, a later candidate replaces it only when strictly
			// closer, so ties keep the earlier one in the order listed above.
			int foundIndex = -1;
			int diff = 0;
			for ( int i = 0; i < _nearIndexList.Count ; ++i ) {

				if ( _nearIndexList[i] == -1 ) continue;
				int currentDiff = Distance( index, _nearIndexList[i]);
				if( diff == 0 || currentDiff < diff )
				{
					diff = currentDiff;
					foundIndex = _nearIndexList[i]; 
				}
			}
			_nearIndexList.Clear();
			return foundIndex;
		}
		/// <summary>
		/// Tries index itself, then its eight horizontal neighbours in a fixed order, and returns
		/// the first that TileMgr reports as a tile. If none is found, it recurses one func step
		/// further. The recursion ends when func walks off the grid and yields -1, which fails
		/// IsValidIndex.
		/// </summary>
		public int GetValidIndexByGaussian( IndexFunc func, int index )
		{
			// 인덱스가 맵 내에 있는지
			if ( IsValidIndex ( index ) == false ) return -1; 
			// Any TileMgr.IsValidTile result other than -1 counts as an existing tile, both here
			// and in the checks below.
			if ( TileMgr.IsValidTile( index ) != -1 ) return index;

			int forward = GetForward( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			forward = GetLeftForward( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			forward = GetRightForward( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			forward = GetBack( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			forward = GetLeftBack( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			forward = GetRightBack( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			forward = GetLeft( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			forward = GetRight( index );
			if ( TileMgr.IsValidTile( forward ) != -1 ) return forward;

			return GetValidIndexByGaussian( func, func( index ) );
		}

		/// <summary>
		/// Manhattan distance over floor, row and column. With Width 4 and area 12, Distance(1, 18)
		/// is 1 floor + 1 row (rows 0 and 1) + 1 column (columns 1 and 2) = 3.
		/// </summary>
		public int Distance( int lIndex, int rIndex )
		{
			int areaSize = AreaSize();
			int width = this.Width;
			int h = BRIVETIXUtil.FastAbs( (lIndex/areaSize) - (rIndex/areaSize) );
			lIndex = lIndex % areaSize;
			rIndex = rIndex % areaSize;
			int v = BRIVETIXUtil.FastAbs( (lIndex/width) - (rIndex/width) );
			int x = BRIVETIXUtil.FastAbs( (lIndex%width) - (rIndex%width) );
			return (h + v + x);
		}

		/// <summary>
		/// Same as Distance without the floor term, so Distance(1, 18) here is 2.
		/// </summary>
		public int DistanceIgnoreFloor( int lIndex, int rIndex )
		{
			int areaSize = AreaSize();
			int width = this.Width;
			lIndex = lIndex % areaSize;
			rIndex = rIndex % areaSize;
			int v = BRIVETIXUtil.FastAbs( (lIndex/width) - (rIndex/width) );
			int x = BRIVETIXUtil.FastAbs( (lIndex%width) - (rIndex%width) );
			return (v + x);
		}
		/// <summary>
		/// Column difference only; DistanceZ below gives the row difference, since rows run along
		/// z.
		/// </summary>
		public int DistanceX( int lIndex, int rIndex )
		{
			int areaSize = AreaSize();
			lIndex = lIndex % areaSize;
			rIndex = rIndex % areaSize;
			return BRIVETIXUtil.FastAbs( lIndex % Width - rIndex % Width );
		}
		public int DistanceZ( int lIndex, int rIndex )
		{
			int areaSize = AreaSize();
			lIndex = lIndex % areaSize;
			rIndex = rIndex % areaSize;
			return BRIVETIXUtil.FastAbs( lIndex / Width - rIndex / Width );
		}

		/// <summary>
		/// Accepts 0 through MaxIndex() inclusive; -1 and every other negative value are rejected.
		/// </summary>
		public bool IsValidIndex( int index )
		{
			if( index <= -1 || MaxIndex() < index ) return false;
			return true;
		}

 
		/// <summary>
		/// Loads synchronously inside the coroutine's first step. If the resource is missing or its
		/// text is empty, the coroutine ends without ever calling onLoadComplete.
		/// </summary>
		public static IEnumerator LoadMap( string mapName, Action<MapProperty, List<MapObjectData>> onLoadComplete )
		{
			
			var textAsset = Resources.Load<TextAsset>("DataTable/MapData/" + mapName );
			if(textAsset == null)
			{
				yield break;
			}

			var text = textAsset.text;
			if( text == null || text.IsNullOrEmpty() == true )
			{
				yield break;
			}
			MapProperty mapProperty = null;
			List<MapObjectData> mapObjDatas = null;

			// If the decrypted text does not parse to a JSON array, the callback still runs but
			// receives null for both values.
			string mapDataJson = CryptMgr.Decrypt( text );
			GetMapDataFromJson( mapDataJson, out mapProperty, out mapObjDatas );

			onLoadComplete(mapProperty, mapObjDatas);
		}
		/// <summary>
		/// Needs a Gold array with at least two entries, or the result is 0. When Gold[1] is
		/// positive, the result is a uniform integer from Gold[0] to Gold[1] inclusive, because the
		/// int Random.Range excludes its maximum, hence the + 1.
		/// </summary>
		public static int GenerateGoldLocal( MapData mapData  )
		{
			if( mapData.Gold != null && 1 < mapData.Gold.Length )
			{
				if( 0 < mapData.Gold[1] )
				{
					return UnityEngine.Random.Range( mapData.Gold[0], mapData.Gold[1] + 1 );
				}
				else
				{
					// This is integer arithmetic from left to right. X=20, Y=15 gives 300/100=3,
					// then /2=1, then *100=100, so every roll from 0 to 100 returns 1. X=10, Y=10
					// gives 1/2=0, so only a roll of 0 returns 1.
					var chance = (mapData.X * mapData.Y) / 100 / 2 * 100 ;
					var roll = UnityEngine.Random.Range( 0, 100 + 1 );
					if( roll <= chance )
					{
						return 1;
					}
				}

				
			}
			return 0;
		}

		/// <summary>
		/// Element 0 of the JSON array is the MapProperty's serialized string, and each later
		/// element is one MapObjectData string.
		/// </summary>
		public static void GetMapDataFromJson( string mapJson, out MapProperty mapProperty, out List<MapObjectData> mapObjDatas)
		{

			mapProperty = null;
			mapObjDatas = null;

			var json = MiniJSON.Json.Deserialize( mapJson ) as IList;
			if( json == null )
			{
				return;
			}

			Common.ClassSerializer.JsonTo( json[0] as string, out mapProperty );
			// Removing the header leaves only object entries for the loop below.
			json.RemoveAt(0);
			
			// Publishes the new property globally before the objects are parsed.
			RabbitObjectMgr.MapProperty = mapProperty;
			mapObjDatas = new List<MapObjectData>();
			foreach ( var item in json ) {
				MapObjectData objData;
				Common.ClassSerializer.JsonTo( item as string, out objData );
				mapObjDatas.Add( objData );
			}
		}

		/// <summary>
		/// Scratch used by BlockedPosition and its helpers. Because it lives on the instance, one
		/// traversal must finish and be reset before another starts on the same MapProperty.
		/// </summary>
		VoxelTraverseData _voxelTraverseData = new VoxelTraverseData( InvalidPosition, InvalidPosition, new int[3], new int[3], new int[3], new int[3] );
		readonly int[] _diff = new int[3];
		readonly int[] _step = new int[3];
		/// <summary>
		/// Five blocker slots. RegistPosition fills each slot at most once per traversal, and
		/// _sequenceArray records the order in which the slots were filled.
		/// </summary>
		readonly Vector3[] _sightArray = new Vector3[] { InvalidPosition, InvalidPosition, InvalidPosition, InvalidPosition, InvalidPosition };
		readonly int[] _sequenceArray = new int[] { -1, -1, -1, -1, -1 };

		/// <summary>
		/// TileMgr turns both indices into world positions, and validOnly is passed through to that
		/// lookup.
		/// </summary>
		public Vector3 BlockedPosition( int startIndex, int endIndex, bool validOnly = false, bool ignoreSameHeight = false )
		{
			var lpos  = TileMgr.GetPositionByIndex( startIndex, validOnly );
			var rpos = TileMgr.GetPositionByIndex( endIndex, validOnly );
			return BlockedPosition( lpos, rpos, ignoreSameHeight );
		}
		/// <summary>
		/// Returns the first blocking cell on the line from lpos to rpos in world coordinates, or
		/// InvalidPosition if nothing blocks it.
		/// </summary>
		public Vector3 BlockedPosition(Vector3 lpos, Vector3 rpos, bool ignoreSameHeight = false)
		{

			Vector3 firstBlockPosition = InvalidPosition;
			_voxelTraverseData.diff[ Dx ] = (int)Mathf.Round( rpos.x - lpos.x );
			_voxelTraverseData.diff[ Dy ] = (int)Mathf.Round( rpos.y - lpos.y );
			_voxelTraverseData.diff[ Dz ] = (int)Mathf.Round( rpos.z - lpos.z );

			// Per-axis direction as -1, 0 or 1, taken before diff is replaced by its absolute
			// value.
			_voxelTraverseData.step[ Dx ] = ( ( _voxelTraverseData.diff[ Dx ] < 0 ) ? -1 : ( _voxelTraverseData.diff[ Dx ] > 0 ) ? 1 : 0 );
			_voxelTraverseData.step[ Dy ] = ( ( _voxelTraverseData.diff[ Dy ] < 0 ) ? -1 : ( _voxelTraverseData.diff[ Dy ] > 0 ) ? 1 : 0 );
			_voxelTraverseData.step[ Dz ] = ( ( _voxelTraverseData.diff[ Dz ] < 0 ) ? -1 : ( _voxelTraverseData.diff[ Dz ] > 0 ) ? 1 : 0 );

			_voxelTraverseData.diff[ Dx ] = BRIVETIXUtil.FastAbs( _voxelTraverseData.diff[ Dx ] );
			_voxelTraverseData.diff[ Dy ] = BRIVETIXUtil.FastAbs( _voxelTraverseData.diff[ Dy ] ) ;
			_voxelTraverseData.diff[ Dz ] = BRIVETIXUtil.FastAbs( _voxelTraverseData.diff[ Dz ] );

			// Puts the axis with the largest difference into slot 0 so the walk can always advance
			// along x; ties prefer x, then y. Each layout is either identity or a single swap, so
			// it is its own inverse, and the same loop maps positions both into and out of
			// traversal space.
			var max = Math.Max( _voxelTraverseData.diff[Dx], Math.Max( _voxelTraverseData.diff[Dy], _voxelTraverseData.diff[Dz] ) );
			if ( max == _voxelTraverseData.diff[Dx] )
			{
				_voxelTraverseData.orderArray[ Dx ] = Dx;
				_voxelTraverseData.orderArray[ Dy ] = Dy;
				_voxelTraverseData.orderArray[ Dz ] = Dz;
			}
			else if ( max == _voxelTraverseData.diff[Dy] )
			{
				_voxelTraverseData.orderArray[ Dx ] = Dy;
				_voxelTraverseData.orderArray[ Dy ] = Dx;
				_voxelTraverseData.orderArray[ Dz ] = Dz;
			}
			else if ( max == _voxelTraverseData.diff[Dz]  )
			{
				_voxelTraverseData.orderArray[ Dx ] = Dz;
				_voxelTraverseData.orderArray[ Dy ] = Dy;
				_voxelTraverseData.orderArray[ Dz ] = Dx;
			}

			_voxelTraverseData.lhs = lpos;
			_voxelTraverseData.rhs = rpos;
	 
			// The reset is required: RegistPosition writes only to empty slots, so slots left from
			// this call would distort the next one.
			firstBlockPosition = VoxelTraverse( _voxelTraverseData, ignoreSameHeight );
			ResetTraverseDatas();
			return firstBlockPosition;
		}


		/// <summary>
		/// pos is in traversal space and is mapped back to world axes through orderArray before
		/// TileMgr is asked about it.
		/// </summary>
		public bool IsPositionBlocked(Vector3 pos)
		{
			Vector3 convertedPos = InvalidPosition;
			for ( int i = 0; i < _voxelTraverseData.orderArray.Length ; ++i ) {
				int index = _voxelTraverseData.orderArray[ i ];
				convertedPos[index] = pos[i];
			}

			// A cell is blocked if there is a tile at its tile position, or if the tile at its
			// world position has a listener flagged SightBlock.
			if( TileMgr.IsValidTile( TileMgr.GetIndexByTilePosition( convertedPos ) ) != -1 ) return true;
 
			if( TileMgr.IsValidTile( TileMgr.GetIndexByPosition( convertedPos ) ) != -1 )
			{
				var tile = TileMgr.GetTile( TileMgr.GetIndexByPosition( convertedPos ) );
				var listenerList = tile.Listeners;
				if( listenerList != null )
				{
					for ( int i = 0; i < listenerList.Count; ++i ) {
						if( listenerList[i].HasFlag( StateFlag.SightBlock ) ) return true;	
					}
				}
			}

			return false;
		}
		/// <summary>
		/// Integer 3D line walk (Bresenham style) along the dominant axis, which sits in x after
		/// the reorder. Cells beside each sideways step are recorded as possible blockers, and the
		/// returned position is mapped back to world axes.
		/// </summary>
		public Vector3 VoxelTraverse( VoxelTraverseData voxelTraverseData, bool ignoreSameHeight = false )
		{
			Vector3 firstBlockPosition = InvalidPosition;
			Vector3 result = InvalidPosition;
			
			// Let's make a copy of the current pixel and the direction vector
			// so that we can modify them.

			Vector3 voxelCoords = voxelTraverseData.lhs;
			Vector3 end = voxelTraverseData.rhs;

			int sightCount = 0;
			// Moves the start, end, differences and steps into traversal space, so x is the
			// dominant axis.
			for ( int i = 0; i < 3 ; ++i ) {
				var orderIndex = voxelTraverseData.orderArray[i];
				voxelCoords[ orderIndex ]   = voxelTraverseData.lhs[i];
				end[ orderIndex ]           = voxelTraverseData.rhs[i];
				_diff[ orderIndex ]         = voxelTraverseData.diff[i];
				_step[ orderIndex ]         = voxelTraverseData.step[i];
			}

			int diffX = _diff[ Dx ];
			int diffY = _diff[ Dy ];
			int diffZ = _diff[ Dz ];

			int stepX = _step[ Dx ];
			int stepY = _step[ Dy ];
			int stepZ = _step[ Dz ];

			// The accumulators start at half of diffX to round the minor axes. With diffX 4 and
			// diffY 2, accumulationY goes 0, then -2 (y steps and the value returns to 2), then 0,
			// then -2 (y steps), so y advances on steps 2 and 4.
			int halfX = diffX >> 1 ;

			int accumulationY = halfX;
			int accumulationZ = halfX;

			// The main loop.

			while( (int)voxelCoords.x != (int)end.x )
			{
				// With ignoreSameHeight, a blocked cell at the start's height does not stop the
				// walk.
				if( IsPositionBlocked(voxelCoords) )
				{
					if( ignoreSameHeight )
					{
						if( IsSameHeight( _voxelTraverseData.lhs, voxelCoords ) == false )
						{
							firstBlockPosition = voxelCoords;
							break;
						}

					}
					else
					{
						firstBlockPosition = voxelCoords;
						break;
					}
				}

				accumulationY -= diffY;
				accumulationZ -= diffZ;

				// Both minor axes stepped at once, so the cells around this diagonal move are
				// probed and recorded in slots 1 to 4 and slot 0.
				if ( accumulationY < 0 && accumulationZ < 0 )
				{
					accumulationY += diffX;
					voxelCoords.y += stepY;
					accumulationZ += diffX;
					voxelCoords.z += stepZ;

					Vector3 checkPos0 = voxelCoords;
					Vector3 checkPos1 = voxelCoords;
					Vector3 checkPos2 = voxelCoords;

					checkPos0.y -= stepY;
					checkPos1.z -= stepZ;

					
					if ( RegistBlocked( checkPos0, 1, sightCount ) ) ++sightCount;
					if ( RegistBlocked( checkPos1, 2, sightCount ) ) ++sightCount;

					checkPos0.x += stepX;
					checkPos1.x += stepX;

					if ( RegistBlocked( checkPos0, 3, sightCount ) ) ++sightCount;
					if ( RegistBlocked( checkPos1, 4, sightCount ) ) ++sightCount; 
					//아래는 대각선 아래로 내려감
					checkPos2 = voxelCoords;
					checkPos2.x += stepX;
					checkPos2.y -= stepY;
					checkPos2.z -= stepZ;
					if ( RegistBlocked( checkPos2, 0, sightCount ) ) ++sightCount; 

				}
				else if ( accumulationY < 0 )
				{

					accumulationY += diffX;
					voxelCoords.y += stepY;

					Vector3 checkPos0 = voxelCoords;
					Vector3 checkPos1 = voxelCoords;
					checkPos1.x += stepX;
					checkPos1.y -= stepY;
					if ( RegistBlocked( checkPos0, 3, sightCount ) ) ++sightCount;

					if ( RegistBlocked( checkPos1, 1, sightCount ) ) ++sightCount; 

				}
				else if ( accumulationZ < 0 )
				{

					accumulationZ += diffX;
					voxelCoords.z += stepZ;

					Vector3 checkPos0 = voxelCoords;
					Vector3 checkPos1 = voxelCoords;
					checkPos1.x += stepX;
					checkPos1.z -= stepZ;


					if ( RegistBlocked( checkPos0, 1, sightCount ) ) ++sightCount;
					if ( RegistBlocked( checkPos1, 2, sightCount ) ) ++sightCount;

				}

				// A diagonal pass counts as blocked only when enough of its surrounding cells are
				// recorded. With slot 0 set, it also needs one of the pairs 1+2, 1+4, 3+4 or 3+2.
				// Without slot 0, it needs 1+2 when the world y difference is below the larger
				// horizontal difference, and 3+4 otherwise. Slots persist across steps, so a pair
				// can be completed at different steps.
				if( _sightArray[0] != InvalidPosition )
				{
					if ( _sightArray[1] != InvalidPosition )
					{
						if ( _sightArray[2] != InvalidPosition )
						{
							voxelTraverseData.checkedPosition[ 0 ] = _sequenceArray[ 0 ];
							voxelTraverseData.checkedPosition[ 1 ] = _sequenceArray[ 1 ];
							voxelTraverseData.checkedPosition[ 2 ] = _sequenceArray[ 2 ];
							firstBlockPosition = FirstBlocker(ignoreSameHeight);
						}
						else if( _sightArray[4] != InvalidPosition )
						{
							voxelTraverseData.checkedPosition[ 0 ] = _sequenceArray[ 0 ];
							voxelTraverseData.checkedPosition[ 1 ] = _sequenceArray[ 1 ];
							voxelTraverseData.checkedPosition[ 2 ] = _sequenceArray[ 4 ];
							firstBlockPosition = FirstBlocker(ignoreSameHeight);
						}
					}
					if ( _sightArray[3] != InvalidPosition )
					{
						if ( _sightArray[4] != InvalidPosition )
						{
							voxelTraverseData.checkedPosition[ 0 ] = _sequenceArray[ 0 ];
							voxelTraverseData.checkedPosition[ 1 ] = _sequenceArray[ 3 ];
							voxelTraverseData.checkedPosition[ 2 ] = _sequenceArray[ 4 ];
							firstBlockPosition = FirstBlocker(ignoreSameHeight);
						}
						else if( _sightArray[2] != InvalidPosition )
						{
							voxelTraverseData.checkedPosition[ 0 ] = _sequenceArray[ 0 ];
							voxelTraverseData.checkedPosition[ 1 ] = _sequenceArray[ 3 ];
							voxelTraverseData.checkedPosition[ 2 ] = _sequenceArray[ 2 ];
							firstBlockPosition = FirstBlocker(ignoreSameHeight);
						}
					}
					 
				}
				else if ( voxelTraverseData.diff[ 1 ] < Math.Max( voxelTraverseData.diff[0], voxelTraverseData.diff[2] ) )
				{
					if ( _sightArray[1] != InvalidPosition && _sightArray[2] != InvalidPosition )
					{
						voxelTraverseData.checkedPosition[ 0 ] = _sequenceArray[ 1 ];
						voxelTraverseData.checkedPosition[ 1 ] = _sequenceArray[ 2 ];
						voxelTraverseData.checkedPosition[ 2 ] = -1;
						firstBlockPosition = FirstBlocker(ignoreSameHeight);
					}
				}
				else if ( _sightArray[3] != InvalidPosition && _sightArray[4] != InvalidPosition )
				{
					voxelTraverseData.checkedPosition[ 0 ] = _sequenceArray[ 3 ];
					voxelTraverseData.checkedPosition[ 1 ] = _sequenceArray[ 4 ];
					voxelTraverseData.checkedPosition[ 2 ] = -1;
					firstBlockPosition = FirstBlocker(ignoreSameHeight);
				}

				// Stop at the first blocker; otherwise advance one cell along the dominant axis.
				if ( firstBlockPosition != InvalidPosition ) break;
				voxelCoords.x += stepX;

			}
			// Returning the data.
			if ( firstBlockPosition != InvalidPosition ) 
			{
				for ( int i = 0; i < voxelTraverseData.orderArray.Length ; ++i ) {
					int index = voxelTraverseData.orderArray[ i ];
					result[index] = firstBlockPosition[i];
				}
			}
			return result;
		}
		/// <summary>
		/// Returns true only when the cell blocks and its slot was still empty, so the caller
		/// increments sightCount only then, keeping sequence numbers unique and increasing.
		/// </summary>
		public bool RegistBlocked( Vector3 pos, int position, int sequence)
		{
			if( IsPositionBlocked( pos ) && RegistPosition( pos, position, sequence ) ) return true;
			return false;
		}
		public bool RegistPosition( Vector3 pos, int position, int sequence )
		{
			if ( _sightArray[position] == InvalidPosition )
			{
				_sightArray[position] = pos;
				_sequenceArray[position] = sequence;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sorting puts the earliest recorded sequence first, with unused -1 entries skipped. The
		/// method returns that slot's position in traversal space, passing over cells at the
		/// start's height when ignoreSameHeight is set.
		/// </summary>
		public Vector3 FirstBlocker(bool ignoreSameHeight = false)
		{
			Vector3 firstBlockPosition = InvalidPosition;
			Array.Sort( _voxelTraverseData.checkedPosition );
			for ( int i = 0 ; i < _voxelTraverseData.checkedPosition.Length ; ++i )
			{
				if ( _voxelTraverseData.checkedPosition[i] > -1 )
				{
					for ( int j = 0; j < _sequenceArray.Length; ++j )
					{
						if( _sequenceArray[j] == _voxelTraverseData.checkedPosition[i] )
						{
							if( ignoreSameHeight )
							{
								if( IsSameHeight( _voxelTraverseData.lhs, _sightArray[j] ) == false )
								{
									firstBlockPosition = _sightArray[j];
									return firstBlockPosition;
								}
							}
							else 
							{
								firstBlockPosition = _sightArray[j];
								return firstBlockPosition;
							}
						}
					}
				}
			}
			return firstBlockPosition;
		}
		/// <summary>
		/// Clears every scratch slot and sequence number. orderArray is not reset and keeps the
		/// last traversal's layout, which IsPositionBlocked and IsSameHeight still read.
		/// </summary>
		public void ResetTraverseDatas()
		{
			_voxelTraverseData.lhs = InvalidPosition;
			_voxelTraverseData.rhs = InvalidPosition;
			for( int i = 0; i < 3; ++i )
			{
				_voxelTraverseData.diff[i] = DefaultValue;
				_voxelTraverseData.step[i] = DefaultValue;
				_diff[i] = DefaultValue;
				_step[i] = DefaultValue;
				_voxelTraverseData.checkedPosition[i] = DefaultValue;
			}
			for( int i = 0; i < 5; ++i )
			{
				_sightArray[i] = InvalidPosition;
				_sequenceArray[i] = DefaultValue;
			}
		}
		/// <summary>
		/// lpos is in world axes and rpos in traversal space, so orderArray[1] picks the rpos
		/// component that holds world y. Both values are truncated to int before the comparison.
		/// </summary>
		public bool IsSameHeight(Vector3 lpos, Vector3 rpos)
		{
			if ( (int)lpos[1] == (int)rpos[ _voxelTraverseData.orderArray[1] ] ) return true;
			return false;
		}
	}
}//end of namespace
