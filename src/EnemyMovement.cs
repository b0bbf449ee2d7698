/*
 * Represents four grid headings plus None, turns a heading into a unit step vector, and rotates or
 * reverses headings by stepping through the enum values.
 */
using UnityEngine;

public static class EnemyMovement
{
	public enum Heading
	{
		None = 0,
		North,
		East,
		South,
		West
	}
	
	/// <summary>
	/// The array is indexed by the enum's integer value, so its order must match the enum: None
	/// gives (0,0), North is +y and East is +x.
	/// </summary>
	private static IntVector2[] HeadingVec = new IntVector2[] 
	{
		new IntVector2(0, 0),
		new IntVector2(0, 1),
		new IntVector2(1, 0),
		new IntVector2(0, -1),
		new IntVector2(-1, 0)
	};
	
	// Assumes it will never be None
	public static Heading GetRandomHeading()
	{
		// Random.Range with integers excludes the upper bound, so this picks 1 to 4, which is
		// North through West.
		return (Heading) Random.Range(1, (int) Heading.West + 1);
	}
	
	public static IntVector2 GetVectorForHeading(Heading heading)
	{
		return HeadingVec[(int) heading];
	}
	
    public static Heading ClockwiseHeading(Heading heading)
    {
        heading++;
        if (heading > Heading.West)		// Resets West -> North
        {
			heading = Heading.North;	// Skips None heading
        }
		return heading;
    }

    public static Heading AntiClockwiseHeading(Heading heading)
    {
        heading--;
        if (heading <= Heading.None)		// Resets North -> West
        {
			heading = Heading.West;			// Skips None heading
        }
		return heading;
    }
	
	/// <summary>
	/// None, and any value outside the four directions, gives None.
	/// </summary>
	public static Heading OppositeHeading(Heading heading)
	{
		Heading opposite = Heading.None;
		switch (heading)
		{
		case Heading.North:
			opposite = Heading.South;
			break;
		case Heading.East:
			opposite = Heading.West;
			break;
		case Heading.South:
			opposite = Heading.North;
			break;
		case Heading.West:
			opposite = Heading.East;
			break;
		}
		return opposite;
	}
}
