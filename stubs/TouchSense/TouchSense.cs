// Stand-in for the TouchSense haptics SDK: the device plays nothing; it records each effect it is
// asked to play and whether one is playing.
using System.Collections.Generic;

public class TouchSense
{
	public List<int> playedEffects = new List<int>();
	public bool isPlaying = false;

	public void playBuiltinEffect(int effect)
	{
		playedEffects.Add(effect);
		isPlaying = true;
	}

	public void stopPlayingBuiltinEffect()
	{
		isPlaying = false;
	}
}

public class TouchSenseEffectBundle
{
	public List<string> playedEffects = new List<string>();

	public void playEffect(string effectName)
	{
		playedEffects.Add(effectName);
	}
}
