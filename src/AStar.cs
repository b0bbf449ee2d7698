/*
 * Finds a path over any location type with a best-first search driven by caller-supplied
 * delegates. isGoalDelegate tests a node, and getNeighborsDelegate returns neighbour nodes that
 * carry the step weight in costToNode and any estimate in costToGoal. StartSolver seeds the open
 * heap, and each StepSolver pops the heap root, closes it and relaxes its neighbours. Solve
 * repeats steps until running turns false. Reaching a goal fills path from start to goal and
 * empties both lists.
 */
using System.Collections.Generic;
using System;

public sealed class AStar<T>
{
	public class Node
	{
		public float costToNode;
		public float costToGoal;

		public T location;
		public Node parent;

		public Node(float costToNodeIn, float costToGoalIn, T locationIn)
		{
			costToNode = costToNodeIn;
			costToGoal = costToGoalIn;
			location = locationIn;
		}

		/// <summary>
		/// Leaves costToGoal at 0, so under CostTotal such a node is ordered by its path cost
		/// alone.
		/// </summary>
		public Node(float costToNodeIn, T locationIn)
		{
			costToNode = costToNodeIn;
			costToGoal = 0;
			location = locationIn;
		}

		public float totalCost
		{
			get
			{
				return (costToNode + costToGoal);
			}
		}

		public override string ToString()
		{
			return string.Format("(cost to node {0}, cost to goal {1}, location {2})", costToNode, costToGoal, location.ToString());
		}
	}

	public enum HeuristicType
	{
		CostToNode,
		CostToGoal,
		CostTotal,
		Max		//the maximum possible comparer
	}

	private HeuristicType _heuristic = HeuristicType.Max;
	public HeuristicType heuristic
	{
		get
		{
			return _heuristic;
		}
		// A new value replaces the open heap with an empty one ordered by that cost, which drops
		// any queued nodes; Max matches no case and keeps the current heap.
		set
		{
			if (_heuristic == value)
			{
				return;
			}

			_heuristic = value;
			//recreate the heap

			switch (_heuristic)
			{
			case HeuristicType.CostToNode:
				_openList = new Heap<Node>((a, b) =>
				           {
					if (a.costToNode < b.costToNode)
					{
						return -1;
					}
					else if (a.costToNode > b.costToNode)
					{
						return 1;
					}
					else
					{
						return 0;
					}
				});
				break;
			case HeuristicType.CostToGoal:
				_openList = new Heap<Node>((a, b) =>
				           {
					if (a.costToGoal < b.costToGoal)
					{
						return -1;
					}
					else if (a.costToGoal > b.costToGoal)
					{
						return 1;
					}
					else
					{
						return 0;
					}
				});
				break;
			case HeuristicType.CostTotal:
				_openList = new Heap<Node>((a, b) =>
				           {
					if (a.totalCost < b.totalCost)
					{
						return -1;
					}
					else if (a.totalCost > b.totalCost)
					{
						return 1;
					}
					else
					{
						return 0;
					}
				});

				break;
			}
		}
	}


	public delegate bool GoalDefiner(Node current);
	public GoalDefiner isGoalDelegate;

	public delegate List<Node> NeighborGetter(Node current);
	public NeighborGetter getNeighborsDelegate;


	private Heap<Node> _openList;
	private List<Node> _closedList;
	private Node _start;


	public List<Node> openListCopy
	{
		get
		{
			return _openList.ToList();
		}
	}

	public List<Node> closedListCopy
	{
		get
		{
			return new List<Node>(_closedList);
		}
	}

	//keep this so we can work in steps
	public List<T> path;

	public bool running		//the main loop is again
	{
		get
		{
			return (_openList.Count > 0 && path == null);
		}
	}

	/// <summary>
	/// A search that empties the open heap without reaching a goal leaves path null, so this stays
	/// false.
	/// </summary>
	public bool solutionFound		//did you find a path
	{
		get
		{
			return (_openList.Count == 0 && path != null);
		}
	}


	/// <summary>
	/// The field starts at Max, so assigning CostTotal here is a change and builds the first heap.
	/// </summary>
	public AStar()
	{
		//just create the beginning
		heuristic = HeuristicType.CostTotal;
		_closedList = new List<Node>();
	}

	public void Solve(Node start)
	{
		StartSolver(start);

		while (running)
		{
			StepSolver();
		}
	}

	public void StartSolver(Node start)
	{
		_start = start;

		// Only the closed list is cleared; the open heap keeps whatever it held and gains start.
		path = null;
		_closedList.Clear();
		_openList.Insert(start);
	}

	public void StepSolver()
	{
		if (!running)
		{
			return;
		}

		Node current = _openList.PopRoot();

		if (isGoalDelegate(current))
		{
			//we win, get out
			CalculatePath(current);
			
			//while we are at it
			_openList.Clear();
			_closedList.Clear();
			_start = null;
		}
		else
		{
			_closedList.Add(current);

			List<Node> neighbors = getNeighborsDelegate(current);
			for (int iLoop = 0; iLoop < neighbors.Count; iLoop++)
			{
				// Matches by location equality rather than by reference, so a fresh neighbour
				// object finds the closed or queued node at the same spot.
				Predicate<Node> doesMatch = (node) =>
				{
					return node.location.Equals(neighbors[iLoop].location);
				};


				//dont add it if it is already exists in the closed list
				if (_closedList.Find(doesMatch) != null)
				{
					continue;
				}


				//oh and about the weights? they got them in the getNeighbors delegatar
				float costToNeighbor = current.costToNode + neighbors[iLoop].costToNode;

				//grab the propigated neighbor
				Node neighbor = _openList.Find(doesMatch);

				// Example: current costs 3 and the step weight is 2, giving 5. A queued copy
				// costing 7 is repointed to current at 5 and the heap is reordered, because its
				// key changed in place; a queued copy costing 4 is left alone.
				if (neighbor != null)
				{

					if (costToNeighbor < neighbor.costToNode)
					{
						neighbor.costToNode = costToNeighbor;
						neighbor.parent = current;
						_openList.Heapify();
					}
				}
				else
				{
					//ok add it
					neighbors[iLoop].costToNode = costToNeighbor;
					neighbors[iLoop].parent = current;
					_openList.Insert(neighbors[iLoop]);
				}
			}
		}
	}


	/// <summary>
	/// Walks parent links back from the goal until it reaches the start's location, then reverses
	/// the list. For example, C with parent B with parent A gives A, B, C, and a goal at the start
	/// gives just the start.
	/// </summary>
	private void CalculatePath(Node current)
	{
		path = new List<T>();
		//the tail
		while (!current.location.Equals(_start.location))
		{
			path.Add(current.location);

			current = current.parent;
		}

		path.Add(_start.location);

		path.Reverse();
	}
}
