/*
 * Moves an object along a chosen road of nodes, waiting StayingTime at each node and then
 * following a curve to the next one over MovingTime, while facing the road's Target. Update runs a
 * small state machine: StartNext builds the next leg, Staying counts down, and Moving advances
 * along the curve until the next node is close. A non-looping road stops at its last node and
 * invokes OnFinish. A looping road wraps back to node 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RailRoad
{
	public Transform Target;
	public bool ShowInspector;
	public bool Loop;
	public List<RailNode> Nodes = new List<RailNode>();
	public Color Color;
				
	public RailRoad()
	{
		Color = Color.green;
	}
}

[Serializable]
public class RailNode
{
	public Vector3 Position;
	/// <summary>
	/// StartFactor and EndFactor are passed as the middle arguments when the curve to the next node
	/// is built.
	/// </summary>
	public Vector3 StartFactor;
	public Vector3 EndFactor;
	public float StayingTime;
	public float MovingTime;
	public bool ShowInspector;
	public bool Visited;
}

public class RailNodeCamera : MonoBehaviour
{
	#region SubClass
	public enum State
	{
		None = 0,
		Staying,
		Moving,
		StartNext
	}

	#endregion SubClass

	#region Var

	#region public▶ 에디터 노출

	public List<RailRoad> RailRoads = new List<RailRoad>();
	public Transform ActionPivot;
	public int CurrentRoadIndex;
	public int CurrentNodeIndex;
	public bool AutoStart;

	public System.Action OnFinish;
	#endregion

	#region private ▶ 내부 멤버
	float _movingTime;
	float _stayingTime;

	Bezier _bezier;
	RailNode _currentNode;
	RailNode _nextNode;

	State _state;

	#endregion
	#endregion
	
	#region Mono

	void Awake()
	{
		if(AutoStart) {
			_state = State.StartNext;
			SelectRoad(CurrentRoadIndex);
		}
	}
	
	void Update()
	{
		switch(_state) {
		case State.StartNext:
			SetNextNode(CurrentNodeIndex);
			break;
		
		case State.Staying:
			Staying();
			break;
				
		case State.Moving:
			Moving();
			break;
		}
	}
	
	void LateUpdate()
	{
		if(_state == State.None) {
			return;
		}
		transform.LookAt(RailRoads[CurrentRoadIndex].Target);
	}
	#endregion Mono

	RailNode GetNode(int index)
	{
		// Wraps the index, so on a three-node road index 3 gives node 0. The road must have at
		// least one node.
		index = index%RailRoads[CurrentRoadIndex].Nodes.Count;
		return RailRoads[CurrentRoadIndex].Nodes[index];
	}

	#region Public
	public void StartAction()
	{
		_state = State.StartNext;
		SelectRoad(CurrentRoadIndex);
	}

	public void ResetRoad()
	{
		_state = State.None;
		
		RailNode firstNode = RailRoads[CurrentRoadIndex].Nodes[0];
		transform.localPosition = firstNode.Position;
	}

	public void SelectRoad(int index)
	{
		// Only indexes past the end are rejected. An empty road resets nothing and leaves the
		// position where it was.
		if(RailRoads.Count <= index) {
			return;
		}

		CurrentRoadIndex = index;

		//// 지나간거 리셋
		for(int i=0; i<RailRoads[CurrentRoadIndex].Nodes.Count; ++i) {
			RailRoads[CurrentRoadIndex].Nodes[i].Visited = false;
		}

		if(0 < RailRoads[CurrentRoadIndex].Nodes.Count) {
			RailNode first = RailRoads[CurrentRoadIndex].Nodes[0];
			transform.localPosition = first.Position;
			CurrentNodeIndex = 0;
			SetNextNode(CurrentNodeIndex);
		}
	}

	public void SetState(State state)
	{
		_state = state;
	}
	#endregion Public

	#region Internal
	void SetNextNode(int index)
	{
		RailRoad road = RailRoads[CurrentRoadIndex];

		// Example with three nodes and no loop: reaching index 2 ends the run, so the last leg is
		// from node 1 to node 2.
		if(road.Nodes.Count-1 == index && !road.Loop) {
			_state = State.None;
			if(OnFinish != null) {
				OnFinish();
			}
			return;
		}

		// With a loop and three nodes, index 3 resets the road to node 0. GetNode then wraps index
		// 3 to node 0, so the leg runs from node 0 to node 1.
		if(road.Nodes.Count == index && road.Loop) {
			SelectRoad(CurrentRoadIndex);
		}

		_currentNode = GetNode(index);
		_nextNode = GetNode(index+1);

		// The curve starts at the object's current position rather than the node's stored
		// position.
		_bezier = new Bezier(transform.localPosition, _currentNode.StartFactor, _currentNode.EndFactor, _nextNode.Position);
		_movingTime = 0.0f;
		_stayingTime = 0.0f;
		_state = State.Staying;
	}

	void Staying()
	{
		_stayingTime += Time.deltaTime;
		
		if(_currentNode.StayingTime <= _stayingTime) {
			_state = State.Moving;
		}
	}
	
	void Moving()
	{
		// Example: MovingTime 2 with 0.5 second frames gives 0.25, 0.5, 0.75 and 1.0, so the leg
		// takes four frames.
		_movingTime += Time.deltaTime/_currentNode.MovingTime;
		
		if(1.0f <= _movingTime) {
			_movingTime =  1.0f;
		}
		
		transform.localPosition = _bezier.GetPointAtTime(_movingTime);
		
		
		float distance = Vector3.Distance(transform.localPosition, _nextNode.Position);
		// The node is left once the object is within 0.1 units of the next node, which can happen
		// before the curve parameter reaches 1.
		if(distance < 0.1f) {
			_currentNode.Visited = true;
			_state = State.StartNext;
			++CurrentNodeIndex;
		}
	}
	#endregion Internal
}
