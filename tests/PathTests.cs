/*
 * Tests the generic A* solver on small character grids, and the heading helpers of EnemyMovement.
 * Solve wires the solver's goal and neighbour delegates to a grid, so each test only draws a map
 * and reads solutionFound and path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Heading = EnemyMovement.Heading;

public class PathTests
{
	public PathTests()
	{
		Engine.Reset();
	}

	// 4-way moves into the cells of rows that are not '#', costing 1 or the cell's digit; Manhattan distance to the goal
	static AStar<IntVector2> Solve(string[] rows, IntVector2 start, IntVector2 goal, AStar<IntVector2> astar = null)
	{
		// A solver passed in is reused rather than replaced.
		if (astar == null)
		{
			astar = new AStar<IntVector2>();
		}
		astar.isGoalDelegate = delegate(AStar<IntVector2>.Node node) { return node.location.Equals(goal); };
		astar.getNeighborsDelegate = delegate(AStar<IntVector2>.Node node)
		{
			List<AStar<IntVector2>.Node> neighbors = new List<AStar<IntVector2>.Node>();
			// Walks the headings from North through West, the moves tried from each cell.
			for (Heading h = Heading.North; h <= Heading.West; h++)
			{
				IntVector2 cell = node.location + EnemyMovement.GetVectorForHeading(h);
				// Bounds use each row's own length, so rows may differ in width.
				if (cell.y >= 0 && cell.y < rows.Length && cell.x >= 0 && cell.x < rows[cell.y].Length && rows[cell.y][cell.x] != '#')
				{
					// Step cost is 1 for '.' and the digit's value otherwise, so '9' costs 9; the
					// estimate is the Manhattan distance from the new cell to the goal.
					neighbors.Add(new AStar<IntVector2>.Node(rows[cell.y][cell.x] == '.' ? 1f : rows[cell.y][cell.x] - '0', Math.Abs(goal.x - cell.x) + Math.Abs(goal.y - cell.y), cell));
				}
			}
			return neighbors;
		};
		// The start node costs nothing.
		astar.Solve(new AStar<IntVector2>.Node(0f, start));
		return astar;
	}

	[Fact]
	public void AStarFindsShortestPath()
	{
		// over the top is 6 steps costing 14, round the bottom 10 steps costing 10
		string[] rows = { "..9.", ".##.", ".#..", ".##.", "...." };
		AStar<IntVector2> astar = Solve(rows, new IntVector2(0, 0), new IntVector2(2, 2));
		Assert.True(astar.solutionFound);
		// The path lists both the start and the goal, 11 cells for 10 steps.
		Assert.Equal(new List<IntVector2> { new IntVector2(0, 0), new IntVector2(0, 1), new IntVector2(0, 2), new IntVector2(0, 3),
			new IntVector2(0, 4), new IntVector2(1, 4), new IntVector2(2, 4), new IntVector2(3, 4), new IntVector2(3, 3),
			new IntVector2(3, 2), new IntVector2(2, 2) }, astar.path);
	}

	[Fact]
	public void AStarWithoutPathOrAtGoal()
	{
		string[] rows = { "....", ".###", ".#.#", ".###" };
		// The goal cell is walled in by '#', so no route exists and path stays null.
		AStar<IntVector2> astar = Solve(rows, new IntVector2(0, 0), new IntVector2(2, 2));
		Assert.False(astar.solutionFound);
		Assert.Null(astar.path);

		// the same solver, after the failed search, finds a path through the cells that search visited
		Solve(rows, new IntVector2(0, 3), new IntVector2(3, 0), astar);
		Assert.True(astar.solutionFound);
		// Through column 0 and then row 0: 6 steps, 7 cells.
		Assert.Equal(7, astar.path.Count);

		astar = Solve(rows, new IntVector2(2, 2), new IntVector2(2, 2));
		Assert.True(astar.solutionFound);
		// A start equal to the goal gives a one-cell path.
		Assert.Equal(new List<IntVector2> { new IntVector2(2, 2) }, astar.path);
	}

	[Fact]
	public void HeadingsWrapAndSkipNone()
	{
		Assert.Equal(Heading.East, EnemyMovement.ClockwiseHeading(Heading.North));
		Assert.Equal(Heading.North, EnemyMovement.ClockwiseHeading(Heading.West));
		Assert.Equal(Heading.South, EnemyMovement.AntiClockwiseHeading(Heading.West));
		Assert.Equal(Heading.West, EnemyMovement.AntiClockwiseHeading(Heading.North));
		Assert.Equal(Heading.South, EnemyMovement.OppositeHeading(Heading.North));
		Assert.Equal(Heading.East, EnemyMovement.OppositeHeading(Heading.West));
		Assert.Equal(Heading.None, EnemyMovement.OppositeHeading(Heading.None));

		HashSet<Heading> seen = new HashSet<Heading>();
		// 200 draws must produce all four compass headings and never None.
		for (int i = 0; i < 200; i++)
		{
			seen.Add(EnemyMovement.GetRandomHeading());
		}
		Assert.Equal(new HashSet<Heading> { Heading.North, Heading.East, Heading.South, Heading.West }, seen);
	}
}
