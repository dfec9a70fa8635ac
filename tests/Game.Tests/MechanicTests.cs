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
	// Level_05: an arrow tile shoves the rabbit on; Level_06: a moving platform carries the rabbit across the gap.
	[Fact]
	public void WallsClimbingArrowsAndPlatformsMoveTheRabbit()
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

		EnterLevel(106);
		RabbitObject platform = RabbitObjectMgr.MapObjects.Values.Single(o => o.GetSubType() == "Test" && o.MapObjectData.Index == 27);
		Move("RRFFF");
		Assert.True(TestGame.WaitFor(() => platform.Transform.position.x == 3 && platform.CurrentMoveState == MoveState.Idle, 5));
		Move("R");
		Assert.Equal(27, PlayerIndex());
		Assert.True(TestGame.WaitFor(() => Math.Abs(Mediator.Player.PlayerObject.Transform.position.x - 4) < 0.01f, 5));
		Move("R");
		Assert.Equal(29, PlayerIndex());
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

	// Level_03: the switch opens the timed door, which closes after the rabbit leaves (a toggle door instead turns
	// at each visit); the other switch fires the remote bomb, which chains to its neighbour; a pushed time bomb
	// counts down and blows up the tiles around it. None of it counts as the rabbit's steps.
	[Fact]
	public void SwitchesOpenDoorsAndFireBombsTimeBombsExplode()
	{
		RabbitScene scene = EnterLevel(103);
		RabbitObject door = Find("Door", 24), bomb1 = Find("RemoteBomb", 40), bomb2 = Find("RemoteBomb", 41), timeBomb = Find("TimeBomb", 10);
		Move("FR");				// on the door's switch
		Assert.True(TestGame.WaitFor(() => door.HasFlag(StateFlag.PassThrough), 1));
		Move("RBRRRF");			// on the bomb's switch at (5,1)
		Assert.True(TestGame.WaitFor(() => bomb1.HasFlag(StateFlag.Dead) && bomb2.HasFlag(StateFlag.Dead), 3));
		Assert.Equal(-1, TileMgr.IsValidTile(40));
		Assert.True(TestGame.WaitFor(() => !door.HasFlag(StateFlag.PassThrough), 3));	// 5 s after the rabbit left its switch

		((Door)door).IsToggle = true;	// as the map option "True" makes it
		Move("BLLLLF");			// on the door's switch again
		Assert.True(TestGame.WaitFor(() => door.HasFlag(StateFlag.PassThrough), 1));
		Move("B");
		TestGame.Run("wait 1");
		Assert.True(door.HasFlag(StateFlag.PassThrough));
		Move("F");
		Assert.True(TestGame.WaitFor(() => !door.HasFlag(StateFlag.PassThrough), 1));

		Move("RR");				// push the time bomb from (3,1) to (4,1)
		Assert.True(TestGame.WaitFor(() => timeBomb.GetIndex() == 11, 2));
		Move("LL");
		string steps = scene.StepsCountText.text;
		Assert.True(TestGame.WaitFor(() => timeBomb.HasFlag(StateFlag.Dead), 5));
		Assert.Equal(-1, TileMgr.IsValidTile(11));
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
	}

	// Level_02: the giant rabbit presses the wolf; the wolf eats the pig; an ant is pressed only by a trampler;
	// Level_04: the boar charges at the rabbit in its row; touched while rushing, it presses and kills him.
	[Fact]
	public void BigAndRushingCreaturesPressEatersEatAttackersKill()
	{
		RabbitScene scene = EnterLevel(102);
		RabbitObject rabbit = Mediator.Player.PlayerObject, pig = Find("Pig", 39), wolf = Find("Wolf", 34), ant = Find("Ant", 2);
		Move("FFR");			// the mushroom at (1,5)
		Assert.True(TestGame.WaitFor(() => rabbit.HasFlag(StateFlag.Giant), 1));
		foreach (char step in "FRRRBRB")		// on to the wolf at (6,4)
			if (!wolf.HasFlag(StateFlag.Pressed))
				Move(step.ToString());
		Assert.True(TestGame.WaitFor(() => wolf.HasFlag(StateFlag.Pressed), 1));
		Assert.True(GameMgr.IsPlay());

		// the collision rules, as DynamicObject.OnTriggerEnter hands them on
		Assert.True(TestGame.WaitFor(() => !rabbit.HasFlag(StateFlag.Giant), 5));
		Assert.True(TestGame.WaitFor(() => !wolf.HasFlag(StateFlag.Pressed) && !pig.HasFlag(StateFlag.Pressed), 3));
		wolf.AddComponent("RapidOnPig");
		float speed = wolf.GetCurrentSpeed();
		wolf.DispatchMessage("OnCollision", pig);
		Assert.True(TestGame.WaitFor(() => pig.HasFlag(StateFlag.Dead), 2));
		Assert.Equal(speed * 1.5f, wolf.GetCurrentSpeed(), 3);			// the boost of eating a pig
		ant.DispatchMessage("OnCollision", rabbit);
		Assert.False(ant.HasFlag(StateFlag.Pressed));
		rabbit.AddComponent("CanTrampleAnt");
		ant.DispatchMessage("OnCollision", rabbit);
		Assert.True(ant.HasFlag(StateFlag.Pressed));

		// Level_04: the boar sees the rabbit in its row and charges; touched while rushing, it presses and kills
		scene = EnterLevel(104);
		rabbit = Mediator.Player.PlayerObject;
		RabbitObject boar = Find("Boar", 7);
		Move("FRR");			// (2,1): out of the ant's sight, in the boar's
		Assert.True(TestGame.WaitFor(() => boar.HasFlag(StateFlag.Rushing), 8));
		rabbit.DispatchMessage("OnCollision", boar);
		Assert.True(rabbit.HasFlag(StateFlag.Pressed) && rabbit.HasFlag(StateFlag.Dead));
		Assert.True(TestGame.WaitFor(() => scene.DeadPanel.activeSelf, 5));
	}

	// Level_01 clover, Level_04 toadstool, slime and megaphone, Level_05 trap and water: each changes the rabbit for
	// its run time.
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
		Find("Toadstool", 1).DispatchMessage("OnArrive", rabbit);
		Find("Slime", 33).DispatchMessage("OnArrive", rabbit);
		Find("Megaphone", 24).DispatchMessage("OnArrive", rabbit);
		Assert.True(TestGame.WaitFor(() => rabbit.HasFlag(StateFlag.Tiny) && rabbit.HasFlag(StateFlag.Slow) && rabbit.HasFlag(StateFlag.Noisy), 1));
		Assert.Equal(jump * 2, rabbit.GetJumpHeight());
		Assert.True(TestGame.WaitFor(() => !rabbit.HasFlag(StateFlag.Slow), 4));
		Assert.True(TestGame.WaitFor(() => !rabbit.HasFlag(StateFlag.Tiny) && !rabbit.HasFlag(StateFlag.Noisy), 3));
		Assert.Equal(jump, rabbit.GetJumpHeight());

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

	// Level_01 with trigger zones spawned the game's way: the one for dynamics runs its events on the rabbit
	// (rotate, show name, change skin, random spawn); the one for statics ignores him; the last one makes him
	// disappear.
	[Fact]
	public void TriggerZonesRunTheirEventsOnTheirTargetType()
	{
		EnterLevel(101);
		RabbitObject rabbit = Mediator.Player.PlayerObject;
		SpawnZone(1, RabbitObjectType.Dynamic,
			(TriggerEvent.Rotate, new TriggerEventRotate { Data = { Direction = DirectionType.Back } }),
			(TriggerEvent.ShowName, new TriggerEventShowName()),
			(TriggerEvent.ChangeSkin, new TriggerEventChangeSkin { Data = { SkinId = 40002 } }),
			(TriggerEvent.RandomSpawn, new TriggerEventRandomSpawn { Data = { Index = 44 } }));
		SpawnZone(7, RabbitObjectType.Static, (TriggerEvent.Disappear, new TriggerEventDisappear()));
		SpawnZone(14, RabbitObjectType.None, (TriggerEvent.Disappear, new TriggerEventDisappear()));

		Move("R");
		Assert.True(TestGame.WaitFor(() => rabbit.GetLastDirection() == DirectionType.Back, 1));
		Assert.Contains("Rabbit(Clone)/Dialog(Clone)/DialogText: \"Rabbit\"", TestGame.Screen());
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<DynamicObject>(), o => o != rabbit && o.GetIndex() == 44);
		Move("LF");				// over the zone for statics
		Assert.Equal(7, PlayerIndex());
		Assert.True(rabbit.IsActive());
		TestGame.Run("click Forward");	// into the zone for all
		Assert.True(TestGame.WaitFor(() => !rabbit.IsActive(), 2));
	}

	static void SpawnZone(int index, RabbitObjectType target, params (TriggerEvent type, ITriggerEvent data)[] events)
	{
		var options = new System.Collections.Generic.List<string>
		{
			ClassSerializer.ToJson(new Point3(new UnityEngine.Vector3(0, 0.5f, 0))),
			ClassSerializer.ToJson(new Point3(UnityEngine.Vector3.one)),
			ClassSerializer.ToJson(new TriggerZoneOption { IsOnArrive = true, IsOnce = true, TargetObjectType = target }),
		};
		options.AddRange(events.Select(e => ClassSerializer.ToJson(new TriggerEventData { EventType = e.type, Data = e.data.ToJson() })));
		RabbitObjectMgr.Spawn(new MapObjectData { Id = 20023, Index = index, Position = ClassSerializer.ToJson(new Point3(TileMgr.GetPositionByIndex(index))), Options = options.ToArray() });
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
