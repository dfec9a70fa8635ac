using System;
using System.Linq;
using Common;
using DataClass;
using RB;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

// Issue 16: every level mechanic, played on the shipped levels.
public class MechanicTests : IDisposable
{
	readonly System.IO.TextWriter _console = Console.Out;
	readonly System.IO.StringWriter _log = new System.IO.StringWriter();

	// The game's log of the whole test, which must show no exception.
	public MechanicTests() { Console.SetOut(_log); }

	public void Dispose()
	{
		Console.SetOut(_console);
		Assert.DoesNotContain("Exception", _log.ToString());
	}

	// Level_01: the map's edge and a two-block wall or drop stop, a one-block step is climbed and dropped from;
	// Level_05: an arrow tile shoves the rabbit on (Level_06's moving platform: the trigger zone test).
	[Fact]
	public void WallsClimbingAndArrowsMoveTheRabbit()
	{
		EnterLevel(101);
		Move("L");			// the map's edge
		Assert.Equal(0, PlayerIndex());
		Move("RRFFR");
		Assert.Equal(17, PlayerIndex());
		Move("R");			// the wall (4,2) is two blocks high
		Assert.Equal(17, PlayerIndex());
		Move("F");			// up onto the platform
		Assert.Equal(73, PlayerIndex());
		Move("B");			// down again
		Assert.Equal(17, PlayerIndex());
		Move("FR");			// from the platform onto the wall's top
		Assert.Equal(123, PlayerIndex());
		Move("R");			// two blocks down
		Assert.Equal(123, PlayerIndex());

		EnterLevel(105);
		Move("FRR");		// onto the arrow at (2,1) pointing right
		Assert.True(TestGame.WaitFor(() => PlayerIndex() == 11 && Idle(), 3));
	}

	// A* on Level_01: the way up the wall climbs the platform; the floor tile under the wall is out of reach.
	[Fact]
	public void PathfindingClimbsThePlatformAndFailsUnderTheWall()
	{
		EnterLevel(101);
		CPathfinder finder = Mediator.Player.PlayerObject.GetComponent<CMovement>("Move").Pathfinder;
		Assert.Equal(CPathfinder.AStarState.Success, Search(finder, 0, 123));
		var way = new System.Collections.Generic.List<int>();
		for (int next; (next = finder.PopNextWay()) != -1; )
			way.Add(next);
		Assert.Equal(123, way.Last());
		Assert.Contains(way[way.Count - 2], new[] { 72, 73, 74 });
		Assert.Equal(7, way.Count);		// 4 right, 3 forward
		Assert.Equal(CPathfinder.AStarState.Failed, Search(finder, 0, 18));	// under the wall

		// a search already at its goal leaves no step of the last path
		Search(finder, 0, 123);
		finder.StartIndex = finder.EndIndex = 5;
		finder.Pathfinding();
		Assert.Equal(CPathfinder.AStarState.Success, finder.PathfindingState);
		Assert.Equal(-1, finder.PeekNextWay());
	}

	// Line of sight on Level_01: open floor, the fence (SightBlock) and the platform's blocks.
	[Fact]
	public void LineOfSightIsBlockedByTilesAndSightBlockers()
	{
		EnterLevel(101);
		MapProperty map = RabbitObjectMgr.MapProperty;
		Assert.Equal(MapProperty.InvalidPosition, map.BlockedPosition(0, 6));
		Assert.Equal(new UnityEngine.Vector3(6, 1, 4), map.BlockedPosition(20, 48));
		Assert.NotEqual(MapProperty.InvalidPosition, map.BlockedPosition(21, 27));
	}

	// A 7x7 map as Level_01's: the last tile of a row and the first of the next are no neighbours; the side
	// vector (a bump's torque axis) turns every direction a quarter counter-clockwise.
	[Fact]
	public void NeighboursStayInTheirRowAndSideVectorsTurnOneWay()
	{
		var map = new MapProperty { Width = 7, Height = 7, MaxFloor = 3 };
		Assert.Equal(DirectionType.Right, map.CalcNearDirection(5, 6));
		Assert.False(map.IsNear(6, 7));
		Assert.Equal(DirectionType.None, map.CalcNearDirection(6, 7));
		Assert.Equal(UnityEngine.Vector3.left, MapProperty.GetCrossVectorByDirection(DirectionType.Forward));
		Assert.Equal(UnityEngine.Vector3.forward, MapProperty.GetCrossVectorByDirection(DirectionType.Right));
		Assert.Equal(UnityEngine.Vector3.back, MapProperty.GetCrossVectorByDirection(DirectionType.Left));
	}

	// Level_02: the rabbit pushes a box along the floor, hops on the other box and on to the ledge;
	// Level_04: the tree takes only a climber.
	[Fact]
	public void BoxesArePushedAndRiddenTreesOnlyTakeClimbers()
	{
		EnterLevel(102);
		RabbitObject box = Find("Box", 23);
		Move("RR");
		Assert.Equal(23, PlayerIndex());
		Assert.True(TestGame.WaitFor(() => box.GetIndex() == 24 && box.CurrentMoveState == MoveState.Idle, 3));
		Move("BRRBR");			// up on the box at (5,1), away from the ant
		Assert.Equal(12 + 49, PlayerIndex());
		Move("R");				// on to the ledge
		Assert.Equal(6 + 7 + 49, PlayerIndex());

		EnterLevel(104);
		RabbitObject rabbit = Mediator.Player.PlayerObject;
		rabbit.SetIndex(20);
		Assert.NotEqual(21 + 64, rabbit.CalcIndexToMove(DirectionType.Right));
		rabbit.AddComponent("CanClimbTree");
		Assert.Equal(21 + 64, rabbit.CalcIndexToMove(DirectionType.Right));
	}

	// Level_03: the switch opens the timed door, which closes after the rabbit leaves; the toggle door at (0,3)
	// turns at each visit to its switch; the other switch fires the remote bomb, which chains to its neighbour; a
	// pushed time bomb counts down, blows up the tiles around it and sets off the bomb at (5,2). None of it counts
	// as the rabbit's steps.
	[Fact]
	public void SwitchesOpenDoorsAndFireBombsTimeBombsExplode()
	{
		RabbitScene scene = EnterLevel(103);
		RabbitObject door = Find("Door", 24), bomb1 = Find("RemoteBomb", 40), bomb2 = Find("RemoteBomb", 41), timeBomb = Find("TimeBomb", 10);
		RabbitObject toggle = Find("Door", 21), bomb3 = Find("RemoteBomb", 19);
		Move("FR");				// on the door's switch
		Assert.True(TestGame.WaitFor(() => door.HasFlag(StateFlag.PassThrough), 1));
		Move("LR");				// off and on again: the door stays open while the switch is held
		TestGame.Run("wait 6");
		Assert.True(door.HasFlag(StateFlag.PassThrough));
		Move("RBRRRF");			// on the bomb's switch at (5,1)
		Assert.True(TestGame.WaitFor(() => bomb1.HasFlag(StateFlag.Dead) && bomb2.HasFlag(StateFlag.Dead), 3));
		Assert.Equal(-1, TileMgr.IsValidTile(40));
		Assert.True(TestGame.WaitFor(() => !door.HasFlag(StateFlag.PassThrough), 3));	// 5 s after the rabbit left its switch

		Assert.False(bomb3.HasFlag(StateFlag.Dead));
		Move("LFLLLL");			// on the toggle door's switch at (0,2)
		Assert.True(TestGame.WaitFor(() => toggle.HasFlag(StateFlag.PassThrough), 1));
		Move("B");
		TestGame.Run("wait 1");
		Assert.True(toggle.HasFlag(StateFlag.PassThrough));
		Move("F");
		Assert.True(TestGame.WaitFor(() => !toggle.HasFlag(StateFlag.PassThrough), 1));

		Move("BRRR");			// push the time bomb from (3,1) to (4,1)
		Assert.True(TestGame.WaitFor(() => timeBomb.GetIndex() == 11, 2));
		Move("LL");
		string steps = scene.StepsCountText.text;
		Assert.True(TestGame.WaitFor(() => timeBomb.HasFlag(StateFlag.Dead), 5));
		Assert.True(TestGame.WaitFor(() => bomb3.HasFlag(StateFlag.Dead), 1));
		Assert.Equal(-1, TileMgr.IsValidTile(11));
		Assert.True(TestGame.WaitFor(() => TileMgr.IsValidTile(20) == -1, 6));	// (6,2): only the set-off bomb's blast reaches it
		Assert.Equal(8, PlayerIndex());
		Assert.Equal(steps, scene.StepsCountText.text);
		Assert.Equal(GameMgr.GameState.Play, GameMgr.GetGameState());
	}

	// Level_04: the pig patrols around home and the gazelle roams its road; the pig notices the rabbit in sight
	// and traces him, loses him in the brush and goes home; the megaphone calls the tracers, roamers too.
	[Fact]
	public void EnemiesPatrolRoamTraceLoseTheHiddenAndComeToTheMegaphone()
	{
		EnterLevel(104);
		RabbitObject rabbit = Mediator.Player.PlayerObject, pig = Find("Pig", 36), gazelle = Find("Gazelle", 54);
		Assert.Equal("CPatrol", Behaviour(pig));
		Assert.Equal("CRoaming", Behaviour(gazelle));
		Assert.True(TestGame.WaitFor(() => pig.GetIndex() != 36, 4));
		Assert.True(RabbitObjectMgr.MapProperty.DistanceIgnoreFloor(36, pig.GetIndex()) <= 1);

		Move("FFRRR");			// through the brush at (2,2) and (3,2)
		Assert.True(rabbit.HasFlag(StateFlag.Hiding));
		Assert.NotEqual("CTrace", Behaviour(pig));
		Move("F");				// out in the pig's sight
		Assert.True(TestGame.WaitFor(() => Behaviour(pig) == "CTrace", 1));
		Move("B");				// hidden again
		Assert.True(TestGame.WaitFor(() => Behaviour(pig) != "CTrace", 3));
		Assert.True(TestGame.WaitFor(() => Behaviour(pig) == "CPatrol" && RabbitObjectMgr.MapProperty.DistanceIgnoreFloor(36, pig.GetIndex()) <= 1, 6));

		Assert.NotEqual(54, gazelle.GetIndex());
		Move("LLLF");			// the megaphone at (0,3)
		Assert.True(rabbit.HasFlag(StateFlag.Noisy));
		Assert.True(TestGame.WaitFor(() => Behaviour(pig) == "CTrace" && Behaviour(gazelle) == "CTrace", 2));

		// the wolf's road walked back from its last waypoint over one whose tile is gone: that one is dropped
		RabbitObject wolf = Find("Wolf", 50);
		var roaming = wolf.GetComponent<CBehaviourController>("BehaviourController").GetComponent<CRoaming>("Roaming");
		Assert.Equal(-1, TileMgr.IsValidTile(49 + 64 * 3));
		wolf.MapObjectData.RoamRoads[0].WayPoints = new[] { new WayPoint { Index = 48 }, new WayPoint { Index = 49 + 64 * 3 }, new WayPoint { Index = 50 } };
		(roaming.WayPointIndex, roaming.IsReverse, roaming.StayTime, roaming.RoamingState) = (2, true, 0, CRoaming.RoamState.NextWay);
		roaming.MoveComponent.Pathfinder.Reset();
		roaming.ManagedUpdate();
		Assert.Equal(48, roaming.MoveComponent.Pathfinder.EndIndex);
	}

	// Level_02: the giant rabbit presses the wolf; an ant is pressed only by a trampler; Level_04: the wolf eats the
	// chipmunk and runs faster for a while; the boar charges at the rabbit in its row; touched while rushing, it
	// presses and kills him.
	[Fact]
	public void BigAndRushingCreaturesPressEatersEatAttackersKill()
	{
		RabbitScene scene = EnterLevel(102);
		RabbitObject rabbit = Mediator.Player.PlayerObject, wolf = Find("Wolf", 34), ant = Find("Ant", 2);
		Move("FFR");			// the mushroom at (1,5)
		Assert.True(TestGame.WaitFor(() => rabbit.HasFlag(StateFlag.Giant), 1));
		foreach (char step in "FRRRBRB")		// on to the wolf at (6,4)
			if (!wolf.HasFlag(StateFlag.Pressed))
				Move(step.ToString());
		Assert.True(TestGame.WaitFor(() => wolf.HasFlag(StateFlag.Pressed), 1));
		Assert.True(GameMgr.IsPlay());

		// the collision rules, as DynamicObject.OnTriggerEnter hands them on
		Assert.True(TestGame.WaitFor(() => !rabbit.HasFlag(StateFlag.Giant), 5));
		ant.DispatchMessage("OnCollision", rabbit);
		Assert.False(ant.HasFlag(StateFlag.Pressed));
		rabbit.AddComponent("CanTrampleAnt");
		ant.DispatchMessage("OnCollision", rabbit);
		Assert.True(ant.HasFlag(StateFlag.Pressed));

		// Level_04: the boar sees the rabbit in its row and charges; touched while rushing, it presses and kills
		scene = EnterLevel(104);
		rabbit = Mediator.Player.PlayerObject;
		RabbitObject boar = Find("Boar", 7), chipmunk = Find("Chipmunk", 49);
		wolf = Find("Wolf", 50);
		float speed = wolf.GetCurrentSpeed();
		Assert.True(TestGame.WaitFor(() => chipmunk.HasFlag(StateFlag.Dead), 5));
		Assert.Equal(speed * 1.5f, wolf.GetCurrentSpeed(), 3);			// the boost of eating a chipmunk
		Assert.True(TestGame.WaitFor(() => Math.Abs(wolf.GetCurrentSpeed() - speed) < 0.01f, 3));
		Move("FRR");			// (2,1): out of the ant's sight, in the boar's
		Assert.True(TestGame.WaitFor(() => boar.HasFlag(StateFlag.Rushing), 8));
		rabbit.DispatchMessage("OnCollision", boar);
		Assert.True(rabbit.HasFlag(StateFlag.Pressed) && rabbit.HasFlag(StateFlag.Dead));
		Assert.True(TestGame.WaitFor(() => scene.DeadPanel.activeSelf, 5));
	}

	// Level_01 clover, Level_04 toadstool (its higher jump takes the two-tile step), slime and megaphone, Level_05
	// trap and water: each changes the rabbit for its run time.
	[Fact]
	public void BuffItemsTrapsAndWaterChangeTheRabbitForAWhile()
	{
		EnterLevel(101);
		RabbitObject rabbit = Mediator.Player.PlayerObject;
		float speed = rabbit.GetCurrentSpeed();
		Move("RFF");				// the clover at (1,2)
		Assert.True(TestGame.WaitFor(() => Math.Abs(rabbit.GetCurrentSpeed() - speed * 1.5f) < 0.01f, 1));
		Assert.True(TestGame.WaitFor(() => Math.Abs(rabbit.GetCurrentSpeed() - speed) < 0.01f, 6));

		EnterLevel(104);
		rabbit = Mediator.Player.PlayerObject;
		float jump = rabbit.GetJumpHeight();
		Move("R");					// the toadstool at (1,0)
		Assert.True(rabbit.HasFlag(StateFlag.Tiny));
		Assert.Equal(jump * 2, rabbit.GetJumpHeight());
		Move("R");					// up the two-tile step at (2,0)
		Assert.Equal(2 + 128, PlayerIndex());
		Move("L");
		Assert.True(TestGame.WaitFor(() => !rabbit.HasFlag(StateFlag.Tiny), 6));
		Assert.Equal(jump, rabbit.GetJumpHeight());
		Move("R");					// too high now
		Assert.Equal(1, PlayerIndex());
		Move("FFFF");				// the slime at (1,4)
		Assert.True(rabbit.HasFlag(StateFlag.Slow));
		Move("LB");					// the megaphone at (0,3), which calls the tracers
		Assert.True(rabbit.HasFlag(StateFlag.Slow) && rabbit.HasFlag(StateFlag.Noisy));
		Assert.True(TestGame.WaitFor(() => !rabbit.HasFlag(StateFlag.Slow), 4));

		EnterLevel(105);
		rabbit = Mediator.Player.PlayerObject;
		Move("RFF");
		TestGame.Run("click Forward");	// the trap at (1,3)
		Assert.True(TestGame.WaitFor(() => rabbit.CurrentMoveState == MoveState.Trapped, 1));
		Assert.True(TestGame.WaitFor(() => rabbit.CurrentMoveState == MoveState.Idle, 5));
		speed = rabbit.GetCurrentSpeed();
		Move("R");					// into the water
		Assert.Equal(speed / 2, rabbit.GetCurrentSpeed(), 3);
		Move("L");
		Assert.Equal(speed, rabbit.GetCurrentSpeed(), 3);
	}

	// Level_06: spawn points spawn a live pig and a random skin; the trigger zone talks when the rabbit arrives;
	// Level_01: decorations pass through, carry or block as their prefab says.
	[Fact]
	public void SpawnPointsTriggerZonesAndDecorations()
	{
		EnterLevel(106);
		Assert.True(TestGame.WaitFor(() => UnityEngine.Object.FindObjectsOfType<DynamicObject>().Length == 3, 1));
		DynamicObject pig = UnityEngine.Object.FindObjectsOfType<DynamicObject>().Single(o => o.name.StartsWith("Pig"));
		Assert.True(TestGame.WaitFor(() => pig.GetIndex() != 54, 4));
		Move("RFFF");				// the trigger zone at (1,3)
		Assert.Contains("Rabbit(Clone)/Dialog(Clone)/DialogText: \"Welcome! Ride the platform across.\"", TestGame.Screen());

		EnterLevel(101);
		RabbitObject rabbit = Mediator.Player.PlayerObject;
		rabbit.SetIndex(35);
		Assert.Equal(42, rabbit.CalcIndexToMove(DirectionType.Forward));		// the flower
		rabbit.SetIndex(36);
		Assert.Equal(37 + 49, rabbit.CalcIndexToMove(DirectionType.Right));	// on the stump
		rabbit.SetIndex(27);
		Assert.NotEqual(34, rabbit.CalcIndexToMove(DirectionType.Forward));	// the fence
	}

	// Level_06: the zones for the rabbit at (5,3) turn him and show his name, at (5,1) change his skin and spawn
	// a random one at (7,5); Level_02: the zone for statics at (1,3) lets the rabbit by, a box pushed on disappears.
	[Fact]
	public void TriggerZonesRunTheirEventsOnTheirTargetType()
	{
		EnterLevel(106);
		RabbitObject rabbit = Mediator.Player.PlayerObject;
		RabbitObject platform = RabbitObjectMgr.MapObjects.Values.Single(o => o.GetSubType() == "Test" && o.MapObjectData.Index == 27);
		Move("RRFFF");
		Assert.True(TestGame.WaitFor(() => platform.Transform.position.x == 3 && platform.CurrentMoveState == MoveState.Idle, 5));
		Move("R");				// on the moving platform, which carries the rabbit across the gap
		Assert.Equal(27, PlayerIndex());
		Assert.True(TestGame.WaitFor(() => Math.Abs(rabbit.Transform.position.x - 4) < 0.01f, 5));
		Move("R");				// the zone at (5,3)
		Assert.Equal(29, PlayerIndex());
		Assert.True(TestGame.WaitFor(() => rabbit.GetLastDirection() == DirectionType.Back, 1));
		Assert.Contains("Rabbit(Clone)/Dialog(Clone)/DialogText: \"Rabbit\"", TestGame.Screen());
		UnityEngine.Mesh mesh = rabbit.GetComponent<UnityEngine.MeshFilter>().mesh;
		Move("BB");				// the zone at (5,1)
		Assert.NotSame(mesh, rabbit.GetComponent<UnityEngine.MeshFilter>().mesh);
		Assert.True(TestGame.WaitFor(() => UnityEngine.Object.FindObjectsOfType<DynamicObject>().Any(o => o != rabbit && o.GetIndex() == 47), 1));
		// the platform sent a floor up ends its move on that floor
		Assert.True(TestGame.WaitFor(() => platform.CurrentMoveState == MoveState.Idle, 5));
		Assert.True(platform.ReserveNextIndexToMove(platform.GetIndex() + 64));
		Assert.True(TestGame.WaitFor(() => platform.CurrentMoveState != MoveState.Moving, 5));
		Assert.Equal(1f, platform.Transform.position.y);
		// a zone's map row with no options loads with the default options
		RabbitObject zone = RabbitObjectMgr.MapObjects.Values.First(o => o is TriggerZone);
		Assert.NotNull(RabbitObjectMgr.LoadObject(new MapObjectData { Id = zone.MapObjectData.Id, SeqId = RabbitObjectMgr.GetLastSeqId() + 1, Index = 1, Position = zone.MapObjectData.Position, Options = new string[0] }));

		EnterLevel(102);
		rabbit = Mediator.Player.PlayerObject;
		RabbitObject box = Find("Box", 23);
		Move("R");				// over the zone for statics
		Assert.Equal(22, PlayerIndex());
		Move("FRRBL");			// push the box onto it
		Assert.True(TestGame.WaitFor(() => !box.IsActive(), 2));
		Move("L");
		Assert.Equal(22, PlayerIndex());
		Assert.True(rabbit.IsActive() && !rabbit.HasFlag(StateFlag.Dead));
	}

	// Level_03: an object that dies leaves the listeners of every speaker (two doors here); a destroyed one takes
	// its transparent material along.
	[Fact]
	public void DeadObjectsLeaveEverySpeakerAndDestroyedOnesTheirMaterial()
	{
		EnterLevel(103);
		RabbitObject door = Find("Door", 24), toggle = Find("Door", 21), bomb = Find("RemoteBomb", 19);
		door.AddListener(bomb);
		toggle.AddListener(bomb);
		bomb.Die();
		Assert.DoesNotContain(bomb, door.Listeners.Concat(toggle.Listeners));

		UnityEngine.Material material = bomb.TransparentMaterial;
		Assert.True(material != null);
		UnityEngine.Object.Destroy(bomb.gameObject);
		TestGame.Run("wait 0.1");
		Assert.True(material == null);
	}

	static RabbitObject Find(string name, int index) =>
		RabbitObjectMgr.MapObjects.Values.First(o => o.name.StartsWith(name) && o.MapObjectData.Index == index);

	static string Behaviour(RabbitObject obj) => obj.GetComponent<CBehaviourController>("BehaviourController")?.CurrentBehaviour?.GetType().Name;

	static CPathfinder.AStarState Search(CPathfinder finder, int start, int end)
	{
		finder.StartIndex = start;
		finder.EndIndex = end;
		finder.Reset();
		finder.Pathfinding();
		for (int i = 0; i < 1000 && finder.PathfindingState == CPathfinder.AStarState.Finding; i++)
			finder.ManagedUpdate();
		return finder.PathfindingState;
	}

	static int PlayerIndex() => Mediator.Player.PlayerObject.GetIndex();

	static bool Idle() => Mediator.Player.PlayerObject.CurrentMoveState == MoveState.Idle;

	// One seed before Play: the gold and the animals' patrols repeat.
	static RabbitScene EnterLevel(int mapId) => TestGame.StartLevel(mapId, () => UnityEngine.Random.InitState(1));
}
