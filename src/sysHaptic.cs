using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Queues haptic presets and plays the highest-priority one, polling about 20 times a second. All
/// state is static, so every instance shares one queue and one playing slot.
/// </summary>
public class sysHaptic : MonoBehaviour
{
	/// <summary>
	/// Each value is also an index into _PresetDuration, _PresetIntensity and, after subtracting
	/// 130, _CustomEffects. Built-in presets run 0 to 123 and are passed to playBuiltinEffect as
	/// raw ints. The table rows for 124 to 129 are placeholders.
	/// </summary>
	public enum HapticPreset
	{
		// Preset effects
		SharpSingleClick_HighPower = 0,
		SharpSingleClick_MedPower,
		SharpSingleClick_LowPower,
		StrongSingleClick_HighPower,
		StrongSingleClick_MedPower,
		StrongSingleClick_LowPower,
		BumpClick_HighPower,
		BumpClick_MedPower,
		BumpClick_LowPower,		
		Bounce_HighPower,
		Bounce_MedPower,
		Bounce_LowPower,
		SharpDoubleClick_HighPower,
		SharpDoubleClick_MedPower,
		SharpDoubleClick_LowPower,
		StrongDoubleClick_HighPower,
		StrongDoubleClick_MedPower,
		StrongDoubleClick_LowPower,
		DoubleBump_HighPower,
		DoubleBump_MedPower,
		DoubleBump_LowPower,
		TripleClick_HighPower,
		TripleClick_MedPower,
		TripleClick_LowPower,
		Tick_HighPower,
		Tick_MedPower,
		Tick_LowPower,
		LongBuzz_HighPower,
		LongBuzz_MedPower,
		LongBuzz_LowPower,
		ShortBuzz_HighPower,
		ShortBuzz_MedPower,
		ShortBuzz_LowPower,
		LongRampUp_HighPower,
		LongRampUp_MedPower,
		LongRampUp_LowPower,
		ShortRampUp_HighPower,
		ShortRampUp_MedPower,
		ShortRampUp_LowPower,
		LongRampDown_HighPower,
		LongRampDown_MedPower,
		LongRampDown_LowPower,
		ShortRampDown_HighPower,
		ShortRampDown_MedPower,
		ShortRampDown_LowPower,
		FastPulse_HighPower,
		FastPulse_MedPower,
		FastPulse_LowPower,
		FastPulsing_HighPower,
		FastPulsing_MedPower,
		FastPulsing_LowPower,
		SlowPulse_HighPower,
		SlowPulse_MedPower,
		SlowPulse_LowPower,
		SlowPulsing_HighPower,
		SlowPulsing_MedPower,
		SlowPulsing_LowPower,
		BuzzWithBump_HighPower,
		BuzzWithBump_MedPower,
		BuzzWithBump_LowPower,
		BuzzWithBounce_HighPower,
		BuzzWithBounce_MedPower,
		BuzzWithBounce_LowPower,
		Alert1_HighPower,
		Alert2_HighPower,
		Alert3_HighPower,
		Alert4_HighPower,
		Alert5_HighPower,
		Alert6_HighPower,
		Alert7_LowMidHighPower,
		Alert8_HighPower,
		Alert9_HighPower,
		Alert10_HighPower,
		Explosion1_HighPower,
		Explosion2_HighPower,
		Explosion3_HighPower,
		Explosion4_HighPower,
		Explosion5_MidPower,
		Explosion6_MidPower,
		Explosion7_HighPower,
		Explosion8_MidPower,
		Explosion9_HighPower,
		Explosion10_MidPower,
		Weapon1_HighPower,
		Weapon2_HighPower,
		Weapon3_HighPower,
		Weapon4_HighPower,
		Weapon5_HighPower,
		Weapon6_HighPower,
		Weapon7_HighPower,
		Weapon8_HighPower,
		Weapon9_HighPower,
		Weapon10_HighPower,
		ImpactWood_HighPower,
		ImpactWood_MedPower,
		ImpactWood_LowPower,
		ImpactMetal_HighPower,
		ImpactMetal_MedPower,
		ImpactMetal_LowPower,
		ImpactRubber_HighPower,
		ImpactRubber_MedPower,
		ImpactRubber_LowPower,
		Texture1_LowPower,
		Texture2_LowPower,
		Texture3_LowPower,
		Texture4_LowPower,
		Texture5_LowPower,
		Texture6_LowPower,
		Texture7_LowPower,
		Texture8_LowPower,
		Texture9_LowPower,
		Texture10_LowPower,
		Engine1_HighPower,
		Engine1_MedPower,
		Engine1_LowPower,
		Engine2_HighPower,
		Engine2_MedPower,
		Engine2_LowPower,
		Engine3_HighPower,
		Engine3_MedPower,
		Engine3_LowPower,
		Engine4_HighPower,
		Engine4_MedPower,
		Engine4_LowPower,
		
		// Custom effects
		BD_BOULDER_FALL = 130,
		BD_BOULDER_FALL66,
		BD_BOULDER_FALL33,
		BD_DYNAMITE_PU_COUNT,
		BD_DYNAMITE_PU_EXPLODE,
		BD_DYNAMITE_PU_EXPLODE66,
		BD_DYNAMITE_PU_EXPLODE33,
		BD_DYNAMITE_SPAWN,
		BD_ENDOFLEVEL_STAR1,
		BD_ENDOFLEVEL_STAR2,
		BD_ENDOFLEVEL_STAR3,
		BD_EXIT_CLAP,
		BD_EXIT_ZOOM_CLAP_COMBO,
		BD_EXIT_ZOOMIN,
		BD_HURRYUP_TICK,
		BD_HURRYUP_TOCK,
		BD_LEVELCONTINUE_COUNT,
		BD_OUTOFTIME_SPIN,
		BD_PLAYER_DEATH_SPIN,
		BD_SPYGLASS_PU_LAUNCH,
		BD_TIMEFREEZE_PU_LAUNCH,
		BD_TIMEFREEZE_PU_THAW,
		BD_TREASURECHEST_FLYIN,
		BD_TREASURECHEST_LEVELOPEN,
		BD_TREASURECHEST_OPEN,
		BD_WHEELSPIN_CLICK,
		BD_X2_PU_LAUNCH
	};

	/// <summary>
	/// Seconds each preset occupies the playing slot, indexed by enum value, so 100e-3f is 0.1 s. A
	/// value of zero or less makes the preset loop until something replaces it.
	/// </summary>
	static float[] _PresetDuration =
	{
		 100e-3f, // SharpSingleClick_HighPower 
		 100e-3f, // SharpSingleClick_MedPower 
		 100e-3f, // SharpSingleClick_LowPower 
		 100e-3f, // StrongSingleClick_HighPower 
		 100e-3f, // StrongSingleClick_MedPower 
		 100e-3f, // StrongSingleClick_LowPower 
		 150e-3f, // BumpClick_HighPower 
		 150e-3f, // BumpClick_MedPower 
		 150e-3f, // BumpClick_LowPower 
		 100e-3f, // Bounce_HighPower 
		 100e-3f, // Bounce_MedPower 
		 100e-3f, // Bounce_LowPower 
		 200e-3f, // SharpDoubleClick_HighPower 
		 200e-3f, // SharpDoubleClick_MedPower 
		 200e-3f, // SharpDoubleClick_LowPower 
		 200e-3f, // StrongDoubleClick_HighPower 
		 200e-3f, // StrongDoubleClick_MedPower 
		 200e-3f, // StrongDoubleClick_LowPower 
		 200e-3f, // DoubleBump_HighPower 
		 200e-3f, // DoubleBump_MedPower 
		 200e-3f, // DoubleBump_LowPower 
		 250e-3f, // TripleClick_HighPower 
		 250e-3f, // TripleClick_MedPower 
		 250e-3f, // TripleClick_LowPower 
		 100e-3f, // Tick_HighPower 
		 100e-3f, // Tick_MedPower 
		 100e-3f, // Tick_LowPower 
		 1000e-3f, // LongBuzz_HighPower 
		 1000e-3f, // LongBuzz_MedPower 
		 1000e-3f, // LongBuzz_LowPower 
		 250e-3f, // ShortBuzz_HighPower 
		 250e-3f, // ShortBuzz_MedPower 
		 250e-3f, // ShortBuzz_LowPower 
		 1000e-3f, // LongRampUp_HighPower 
		 1000e-3f, // LongRampUp_MedPower 
		 1000e-3f, // LongRampUp_LowPower 
		 500e-3f, // ShortRampUp_HighPower 
		 500e-3f, // ShortRampUp_MedPower 
		 500e-3f, // ShortRampUp_LowPower 
		 1000e-3f, // LongRampDown_HighPower 
		 1000e-3f, // LongRampDown_MedPower 
		 1000e-3f, // LongRampDown_LowPower 
		 500e-3f, // ShortRampDown_HighPower 
		 500e-3f, // ShortRampDown_MedPower 
		 500e-3f, // ShortRampDown_LowPower 
		 200e-3f, // FastPulse_HighPower 
		 200e-3f, // FastPulse_MedPower 
		 200e-3f, // FastPulse_LowPower 
		 1000e-3f, // FastPulsing_HighPower 
		 1000e-3f, // FastPulsing_MedPower 
		 1000e-3f, // FastPulsing_LowPower 
		 500e-3f, // SlowPulse_HighPower 
		 500e-3f, // SlowPulse_MedPower 
		 500e-3f, // SlowPulse_LowPower 
		 1500e-3f, // SlowPulsing_HighPower 
		 1500e-3f, // SlowPulsing_MedPower 
		 1500e-3f, // SlowPulsing_LowPower 
		 1000e-3f, // BuzzWithBump_HighPower 
		 1000e-3f, // BuzzWithBump_MedPower 
		 1000e-3f, // BuzzWithBump_LowPower 
		 1000e-3f, // BuzzWithBounce_HighPower 
		 1000e-3f, // BuzzWithBounce_MedPower 
		 1000e-3f, // BuzzWithBounce_LowPower 
		 -1.0f, // Alert1_HighPower 
		 -1.0f, // Alert2_HighPower 
		 -1.0f, // Alert3_HighPower 
		 -1.0f, // Alert4_HighPower 
		 -1.0f, // Alert5_HighPower 
		 -1.0f, // Alert6_HighPower 
		 -1.0f, // Alert7_LowMidHighPower 
		 -1.0f, // Alert8_HighPower 
		 -1.0f, // Alert9_HighPower 
		 -1.0f, // Alert10_HighPower 
		 600e-3f, // Explosion1_HighPower 
		 300e-3f, // Explosion2_HighPower 
		 600e-3f, // Explosion3_HighPower 
		 1200e-3f, // Explosion4_HighPower 
		 240e-3f, // Explosion5_MidPower 
		 220e-3f, // Explosion6_MidPower 
		 1250e-3f, // Explosion7_HighPower 
		 440e-3f, // Explosion8_MidPower 
		 915e-3f, // Explosion9_HighPower 
		 450e-3f, // Explosion10_MidPower 
		 -1.0f, // Weapon1_HighPower 
		 -1.0f, // Weapon2_HighPower 
		 -1.0f, // Weapon3_HighPower 
		 250e-3f, // Weapon4_HighPower 
		 250e-3f, // Weapon5_HighPower 
		 250e-3f, // Weapon6_HighPower 
		 2000e-3f, // Weapon7_HighPower 
		 2000e-3f, // Weapon8_HighPower 
		 2000e-3f, // Weapon9_HighPower 
		 2000e-3f, // Weapon10_HighPower 
		 200e-3f, // ImpactWood_HighPower 
		 200e-3f, // ImpactWood_MedPower 
		 200e-3f, // ImpactWood_LowPower 
		 200e-3f, // ImpactMetal_HighPower 
		 200e-3f, // ImpactMetal_MedPower 
		 200e-3f, // ImpactMetal_LowPower 
		 200e-3f, // ImpactRubber_HighPower 
		 200e-3f, // ImpactRubber_MedPower 
		 200e-3f, // ImpactRubber_LowPower 
		 	-1.0f, // Texture1_LowPower 
		 	-1.0f, // Texture2_LowPower 
		 	-1.0f, // Texture3_LowPower 
		 	-1.0f, // Texture4_LowPower 
		 	-1.0f, // Texture5_LowPower 
		 	-1.0f, // Texture6_LowPower 
		 	-1.0f, // Texture7_LowPower 
		 	-1.0f, // Texture8_LowPower 
		 	-1.0f, // Texture9_LowPower 
		 	-1.0f, // Texture10_LowPower 
		 	-1.0f, // Engine1_HighPower 
		 	-1.0f, // Engine1_MedPower 
		 	-1.0f, // Engine1_LowPower 
		 	-1.0f, // Engine2_HighPower 
		 	-1.0f, // Engine2_MedPower 
		 	-1.0f, // Engine2_LowPower 
		 	-1.0f, // Engine3_HighPower 
		 	-1.0f, // Engine3_MedPower 
		 	-1.0f, // Engine3_LowPower 
		 	-1.0f, // Engine4_HighPower 
		 	-1.0f, // Engine4_MedPower 
		 	-1.0f, // Engine4_LowPower 
		 	0f, // (no preset) 
		 	0f, // (no preset) 
		 	0f, // (no preset) 
		 	0f, // (no preset) 
		 	0f, // (no preset) 
		 	0f, // (no preset) 
		 	0.104f, // BD_BOULDER_FALL 
		 	0.104f, // BD_BOULDER_FALL66 
		 	0.104f, // BD_BOULDER_FALL33 
		 	0.667f, // BD_DYNAMITE_PU_COUNT 
		 	1.046f, // BD_DYNAMITE_PU_EXPLODE 
		 	1.046f, // BD_DYNAMITE_PU_EXPLODE66 
		 	1.046f, // BD_DYNAMITE_PU_EXPLODE33 
		 	0.735f, // BD_DYNAMITE_SPAWN 
		 	0.355f, // BD_ENDOFLEVEL_STAR1 
		 	0.355f, // BD_ENDOFLEVEL_STAR2 
		 	1.007f, // BD_ENDOFLEVEL_STAR3 
		 	8.0e-03f, // BD_EXIT_CLAP 
		 	3.403f, // BD_EXIT_ZOOM_CLAP_COMBO 
		 	1.088f, // BD_EXIT_ZOOMIN 
		 	0.033f, // BD_HURRYUP_TICK 
		 	0.016f, // BD_HURRYUP_TOCK 
		 	0.659f, // BD_LEVELCONTINUE_COUNT 
		 	3.458f, // BD_OUTOFTIME_SPIN 
		 	2.612f, // BD_PLAYER_DEATH_SPIN 
		 	0.876f, // BD_SPYGLASS_PU_LAUNCH 
		 	1.227f, // BD_TIMEFREEZE_PU_LAUNCH 
		 	1.79f, // BD_TIMEFREEZE_PU_THAW 
		 	0.951f, // BD_TREASURECHEST_FLYIN 
		 	1.396f, // BD_TREASURECHEST_LEVELOPEN 
		 	0.742f, // BD_TREASURECHEST_OPEN 
		 	8.0e-03f, // BD_WHEELSPIN_CLICK 
		 	1.545f, //BD_X2_PU_LAUNCH

	};


	static float[] _PresetIntensity = 
	{
		3, // SharpSingleClick_HighPower 
		2, // SharpSingleClick_MedPower 
		1, // SharpSingleClick_LowPower 
		3, // StrongSingleClick_HighPower 
		2, // StrongSingleClick_MedPower 
		1, // StrongSingleClick_LowPower 
		3, // BumpClick_HighPower 
		2, // BumpClick_MedPower 
		1, // BumpClick_LowPower 
		3, // Bounce_HighPower 
		2, // Bounce_MedPower 
		1, // Bounce_LowPower 
		3, // SharpDoubleClick_HighPower 
		2, // SharpDoubleClick_MedPower 
		1, // SharpDoubleClick_LowPower 
		3, // StrongDoubleClick_HighPower 
		2, // StrongDoubleClick_MedPower 
		1, // StrongDoubleClick_LowPower 
		3, // DoubleBump_HighPower 
		2, // DoubleBump_MedPower 
		1, // DoubleBump_LowPower 
		3, // TripleClick_HighPower 
		2, // TripleClick_MedPower 
		1, // TripleClick_LowPower 
		3, // Tick_HighPower 
		2, // Tick_MedPower 
		1, // Tick_LowPower 
		3, // LongBuzz_HighPower 
		2, // LongBuzz_MedPower 
		1, // LongBuzz_LowPower 
		3, // ShortBuzz_HighPower 
		2, // ShortBuzz_MedPower 
		1, // ShortBuzz_LowPower 
		3, // LongRampUp_HighPower 
		2, // LongRampUp_MedPower 
		1, // LongRampUp_LowPower 
		3, // ShortRampUp_HighPower 
		2, // ShortRampUp_MedPower 
		1, // ShortRampUp_LowPower 
		3, // LongRampDown_HighPower 
		2, // LongRampDown_MedPower 
		1, // LongRampDown_LowPower 
		3, // ShortRampDown_HighPower 
		2, // ShortRampDown_MedPower 
		1, // ShortRampDown_LowPower 
		3, // FastPulse_HighPower 
		2, // FastPulse_MedPower 
		1, // FastPulse_LowPower 
		3, // FastPulsing_HighPower 
		2, // FastPulsing_MedPower 
		1, // FastPulsing_LowPower 
		3, // SlowPulse_HighPower 
		2, // SlowPulse_MedPower 
		1, // SlowPulse_LowPower 
		3, // SlowPulsing_HighPower 
		2, // SlowPulsing_MedPower 
		1, // SlowPulsing_LowPower 
		3, // BuzzWithBump_HighPower 
		2, // BuzzWithBump_MedPower 
		1, // BuzzWithBump_LowPower 
		3, // BuzzWithBounce_HighPower 
		2, // BuzzWithBounce_MedPower 
		1, // BuzzWithBounce_LowPower 
		3, // Alert1_HighPower 
		3, // Alert2_HighPower 
		3, // Alert3_HighPower 
		3, // Alert4_HighPower 
		3, // Alert5_HighPower 
		3, // Alert6_HighPower 
		3, // Alert7_LowMidHighPower 
		3, // Alert8_HighPower 
		3, // Alert9_HighPower 
		3, // Alert10_HighPower 
		3, // Explosion1_HighPower 
		3, // Explosion2_HighPower 
		3, // Explosion3_HighPower 
		3, // Explosion4_HighPower 
		2, // Explosion5_MidPower 
		2, // Explosion6_MidPower 
		3, // Explosion7_HighPower 
		2, // Explosion8_MidPower 
		3, // Explosion9_HighPower 
		2, // Explosion10_MidPower 
		3, // Weapon1_HighPower 
		3, // Weapon2_HighPower 
		3, // Weapon3_HighPower 
		3, // Weapon4_HighPower 
		3, // Weapon5_HighPower 
		3, // Weapon6_HighPower 
		3, // Weapon7_HighPower 
		3, // Weapon8_HighPower 
		3, // Weapon9_HighPower 
		3, // Weapon10_HighPower 
		3, // ImpactWood_HighPower 
		2, // ImpactWood_MedPower 
		1, // ImpactWood_LowPower 
		3, // ImpactMetal_HighPower 
		2, // ImpactMetal_MedPower 
		1, // ImpactMetal_LowPower 
		3, // ImpactRubber_HighPower 
		2, // ImpactRubber_MedPower 
		1, // ImpactRubber_LowPower 
		1, // Texture1_LowPower 
		1, // Texture2_LowPower 
		1, // Texture3_LowPower 
		1, // Texture4_LowPower 
		1, // Texture5_LowPower 
		1, // Texture6_LowPower 
		1, // Texture7_LowPower 
		1, // Texture8_LowPower 
		1, // Texture9_LowPower 
		1, // Texture10_LowPower 
		3, // Engine1_HighPower 
		2, // Engine1_MedPower 
		1, // Engine1_LowPower 
		3, // Engine2_HighPower 
		2, // Engine2_MedPower 
		1, // Engine2_LowPower 
		3, // Engine3_HighPower 
		2, // Engine3_MedPower 
		1, // Engine3_LowPower 
		3, // Engine4_HighPower 
		2, // Engine4_MedPower 
		1, // Engine4_LowPower 
		0, // (no preset) 
		0, // (no preset) 
		0, // (no preset) 
		0, // (no preset) 
		0, // (no preset) 
		0, // (no preset) 
		2, // BD_BOULDER_FALL 
		2, // BD_BOULDER_FALL66 
		2, // BD_BOULDER_FALL33 
		2, // BD_DYNAMITE_PU_COUNT 
		2, // BD_DYNAMITE_PU_EXPLODE 
		2, // BD_DYNAMITE_PU_EXPLODE66 
		2, // BD_DYNAMITE_PU_EXPLODE33 
		2, // BD_DYNAMITE_SPAWN 
		2, // BD_ENDOFLEVEL_STAR1 
		2, // BD_ENDOFLEVEL_STAR2 
		2, // BD_ENDOFLEVEL_STAR3 
		2, // BD_EXIT_CLAP 
		2, // BD_EXIT_ZOOM_CLAP_COMBO 
		2, // BD_EXIT_ZOOMIN 
		2, // BD_HURRYUP_TICK 
		2, // BD_HURRYUP_TOCK 
		2, // BD_LEVELCONTINUE_COUNT 
		2, // BD_OUTOFTIME_SPIN 
		2, // BD_PLAYER_DEATH_SPIN 
		2, // BD_SPYGLASS_PU_LAUNCH 
		2, // BD_TIMEFREEZE_PU_LAUNCH 
		2, // BD_TIMEFREEZE_PU_THAW 
		2, // BD_TREASURECHEST_FLYIN 
		2, // BD_TREASURECHEST_LEVELOPEN 
		2, // BD_TREASURECHEST_OPEN 
		2, // BD_WHEELSPIN_CLICK 
		2, // BD_X2_PU_LAUNCH 

};





	/// <summary>
	/// Indexed by enum value minus 130. For example, BD_DYNAMITE_PU_EXPLODE66 (135) maps to index
	/// 5, which is "BD_DYNAMITE_PU_EXPLODE". The 66 and 33 variants play the same bundle effect as
	/// their base.
	/// </summary>
	static string[] _CustomEffects =
	{
		"BD_BOULDER_FALL",
		"BD_BOULDER_FALL",
		"BD_BOULDER_FALL",
		"BD_DYNAMITE_PU_COUNT",
		"BD_DYNAMITE_PU_EXPLODE",
		"BD_DYNAMITE_PU_EXPLODE",
		"BD_DYNAMITE_PU_EXPLODE",
		"BD_DYNAMITE_SPAWN",
		"BD_ENDOFLEVEL_STAR1",
		"BD_ENDOFLEVEL_STAR2",
		"BD_ENDOFLEVEL_STAR3",
		"BD_EXIT_CLAP",
		"BD_EXIT_ZOOM_CLAP_COMBO",
		"BD_EXIT_ZOOMIN",
		"BD_HURRYUP_TICK",
		"BD_HURRYUP_TOCK",
		"BD_LEVELCONTINUE_COUNT",
		"BD_OUTOFTIME_SPIN",
		"BD_PLAYER_DEATH_SPIN",
		"BD_SPYGLASS_PU_LAUNCH",
		"BD_TIMEFREEZE_PU_LAUNCH",
		"BD_TIMEFREEZE_PU_THAW",
		"BD_TREASURECHEST_FLYIN",
		"BD_TREASURECHEST_LEVELOPEN",
		"BD_TREASURECHEST_OPEN",
		"BD_WHEELSPIN_CLICK",
		"BD_X2_PU_LAUNCH"
	};
	
	/// <summary>
	/// A value type, so edits to a queued event must copy it out, change it and write it back into
	/// the list. Timeout counts down in unscaled seconds while the event is queued.
	/// </summary>
	struct HapticEvent
	{
		public HapticPreset Preset;
		public int	Priority;
		public float Duration;
		public float Timeout;
	};
	
	
	static TouchSense			_TouchSense = null;
	static TouchSenseEffectBundle	_TouchBundle = null;
	static List<HapticEvent>	_EventList = new List<HapticEvent>();
	static bool					_CanVibrate = false;
	static bool					_HapticsEnabled = false;
	/// <summary>
	/// A queued event must have a strictly higher priority than this to cut in. It is zero while a
	/// loop plays.
	/// </summary>
	static int					_PlayingPriority = 0;
	/// <summary>
	/// Seconds left on the current effect. Below zero, the next poll picks a new event.
	/// </summary>
	static float				_PlayingDuration = 0.0f;
	static bool					_NewEventAdded = false;
	static bool					_LoopedSound = false;
	static HapticPreset			_CurrentPreset;
	static HapticPreset			_LoopedPreset;
	
	/// <summary>
	/// Must match the scene hierarchy. If it does not, GameObject.Find returns null and the
	/// GetComponent call throws.
	/// </summary>
	static string				_HapticNode = "/UI Root (2D)/Camera (HUD)/Root Panel/Haptics";
	
	
	void Start()	
	{
	
			if(null == _TouchSense || null == _TouchBundle)
	{
		_TouchSense = new TouchSense();
		_TouchBundle = new TouchSenseEffectBundle();
		
		// On first run, the stored setting defaults to on.
		if(!PlayerPrefs.HasKey("Haptic"))
			PlayerPrefs.SetInt ("Haptic",1);
				
		_HapticsEnabled = (1 == PlayerPrefs.GetInt("Haptic", 0));
		
		_HapticsEnabled = false;		
		_SimulatedEffect.gameObject.SetActive(false);
		
		GameObject.Find(_HapticNode).GetComponent<sysHaptic>().enabled = _HapticsEnabled;
	}
		
		
	}

	public static bool CanVibrate
	{
		get { return _CanVibrate; }
	}
	
	private static bool CheckVibrate()
	{
		// using the AndroidJavaObject class, interrogate the Android java plugin to see if the device has a motor
		bool can_vibrate = false;

		using (AndroidJavaObject jcurrentActivity = 
			new AndroidJavaClass("com.unity3d.player.UnityPlayer")
			.GetStatic<AndroidJavaObject>("currentActivity"))
				{
		        	  AndroidJavaObject jSystemService = jcurrentActivity.Call<AndroidJavaObject>("getSystemService",
		                                                                 "vibrator");
		              can_vibrate = jSystemService.Call<bool>("hasVibrator");	
		        }	
		return can_vibrate;
	}
	
	
	public TweenScale _SimulatedEffect;
	public TweenAlpha _SimulateStart;
	
	void SimulateEvent()
	{
		
		
	}
	
	
	/// <summary>
	/// StopHapticPlayback does nothing once haptics are disabled, so call it before turning this
	/// off if the queue should be cleared.
	/// </summary>
	public static bool HapticsEnabled
	{
		get{return _HapticsEnabled;}
		set{_HapticsEnabled = value;
			
			GameObject.Find(_HapticNode).GetComponent<sysHaptic>().enabled = _HapticsEnabled;
			
			PlayerPrefs.SetInt("Haptic", (_HapticsEnabled)?1:0);
			PlayerPrefs.Save();
			
		
		}
	}
	
	public static bool HapticsPlaying
	{
		// Also true while a loop plays, because loops keep a very large remaining duration.
		get{return (0.0f < _PlayingDuration);}
	}
	
	
	/// <summary>
	/// Does nothing while haptics are disabled. Priority is raised to at least 1 so a cued event
	/// can always interrupt a loop, which plays at priority 0.
	/// </summary>
	public static void CueHapticPreset(HapticPreset ePreset, int iPriority, float fTimeout, bool bUnique, float fOverrideDuration = 0.0f)
	{
		if(_HapticsEnabled)
		{
			bool bAddEvent = true;
			if(1 > iPriority)		// don't allow oneshot haptics have 0 priority or less
				iPriority = 1; 
			
			
			// Re-cueing the preset that last started skips the duplicate check. It can therefore
			// queue a second copy, and it drops the playing priority so any queued event may
			// replace it.
			if(ePreset == _CurrentPreset)
			{
				_PlayingPriority = 0;	// allow an event with the same id(such as a walk cycle) to 'replay' if it's queued
			}
			else
			{
				for(int xx=0;xx<_EventList.Count;xx++)
				{
					if(_EventList[xx].Preset == ePreset)	// don't allow dups to be queued
					{
						bAddEvent = false;	
						// A unique cue leaves the queued copy untouched. Otherwise its priority
						// grows by the new one, for example 2 + 3 = 5. Neither path refreshes the
						// queued copy's timeout or duration.
						if(!bUnique)	// pump up the priority of an existing event
						{
							HapticEvent he = _EventList[xx];
							he.Priority += iPriority;
							_EventList[xx] = he;
						}
						break;
					}
				}
			}
			
			if(bAddEvent)
			{
				HapticEvent he = new HapticEvent();
				he.Preset = ePreset;
				he.Priority = iPriority;
				
				// Only a positive override replaces the table value. Zero or negative falls back
				// to the table, where -1 means loop.
				if(0.0f < fOverrideDuration)
					he.Duration = fOverrideDuration;
				else
					he.Duration = _PresetDuration[(int)ePreset];
				
				
				// An event still queued when this has counted below zero is dropped at the next
				// selection.
				he.Timeout = fTimeout;
				
				_EventList.Add(he);
				_NewEventAdded = true;
			}
		}
	}
	
	
	public static void StopHapticPlayback()
	{
		if(_HapticsEnabled)
		{
			while(0 < _EventList.Count)
				_EventList.Remove(_EventList[0]);
			
			_PlayingDuration = 0.0f;
			_PlayingPriority = 0;
			_LoopedSound = false;
			_TouchSense.stopPlayingBuiltinEffect();
		}
	}
	
	
	
	static float _UpdateTimer = 0.0f;
	
	void Update()
	{
		if(_HapticsEnabled)
		{
			// Both timers run on unscaled time, so pausing or slowing the game does not stretch
			// effects.
			_UpdateTimer -= Time.unscaledDeltaTime;
			// This keeps counting down every frame. Between polls it can go below zero, so the
			// next effect may start up to 0.05 s after the previous one ends.
			_PlayingDuration -= Time.unscaledDeltaTime;		// unscaled for more consistent haptic haptic timing sync

			
	
		if(0.0f > _UpdateTimer)
		{
				
				
			// Selection runs at most every 0.05 s rather than every frame.
			_UpdateTimer = 0.05f;

		
			if(_NewEventAdded)
			{
				for(int xx=0;xx<_EventList.Count;xx++)
				{
					if(_EventList[xx].Priority > _PlayingPriority)
					{
						// Any newly queued event that outranks the playing one forces selection on
						// this poll.
						_PlayingDuration = -1.0f;
					
					}
				}
				
				_NewEventAdded = false;
			}
			
			
			if(0.0f > _PlayingDuration)
			{
				
				// The current effect is stopped before a replacement is picked.
				_TouchSense.stopPlayingBuiltinEffect();
				
				// clean out timed out events
				List<HapticEvent> expiredList = new List<HapticEvent>();
				for(int xx=0;xx<_EventList.Count;xx++)
				{
					if(0.0f > _EventList[xx].Timeout)
						expiredList.Add(_EventList[xx]);
				}
				
				// List.Remove compares struct fields, so of two identical entries it removes the
				// first.
				for(int xx=0;xx<expiredList.Count;xx++)
					
					_EventList.Remove(expiredList[xx]);
				
				expiredList = null;
				
				
				
				
				
				// The comparison is strict, so ties go to the earliest queued event. Every
				// remaining event has priority 1 or more, so any event beats -1.
				int iHighestPri = -1;
				int iBestIndex = -1;
				
				for(int xx=0;xx<_EventList.Count;xx++)
				{
					if(_EventList[xx].Priority > iHighestPri)
					{
						iHighestPri = _EventList[xx].Priority;
						iBestIndex = xx;
					}
				}
				
				
				
				if(-1 < iBestIndex)		// a haptic event is queued
				{
					if((int)HapticPreset.BD_BOULDER_FALL <= (int)_EventList[iBestIndex].Preset)
					{
						_TouchBundle.playEffect(_CustomEffects[((int)_EventList[iBestIndex].Preset)-(int)HapticPreset.BD_BOULDER_FALL]); 
						
					}
					else
					{
						_TouchSense.playBuiltinEffect((int)_EventList[iBestIndex].Preset);
					}
					_CurrentPreset = _EventList[iBestIndex].Preset;
					_PlayingPriority = _EventList[iBestIndex].Priority;
					_PlayingDuration = _EventList[iBestIndex].Duration;
					
					if(0.0f >= _PlayingDuration)	// looped event
					{
						// 9.999999e+6 s acts as "forever". A priority of 0 lets any cued event,
						// which has a minimum priority of 1, preempt the loop.
						_PlayingDuration = 9.999999e+6f;
						_LoopedSound = true;
						_LoopedPreset =  _EventList[iBestIndex].Preset;
						_PlayingPriority = 0;		// force anything with priority of 1 or higher to stop this sound
					}
					
					_EventList.Remove(_EventList[iBestIndex]);
				}
				else	// no queued haptic events
				{
					// Loops only come from table entries of -1, all of which are built-in presets,
					// so restarting one through playBuiltinEffect matches how it first played.
					if(_LoopedSound)
					{
						_PlayingDuration  = 9.999999e+6f;
						_PlayingPriority = 0;
						_TouchSense.playBuiltinEffect((int)_LoopedPreset);
					}
				}

			
				
				
		
			}
		}
		
		
		// Queue timeouts age every frame, not only on polls.
		for(int xx=0;xx<_EventList.Count;xx++)
		{
			HapticEvent he = _EventList[xx];
			he.Timeout -= Time.unscaledDeltaTime;	// no lolligag up to a time limit
			_EventList[xx] = he;
		}
		
		
		}
	}
}
