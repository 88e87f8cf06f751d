/*
 * Presets that each pass a fixed value or pattern to Vibration. The one-shot presets differ only
 * in the number passed, from 4 for Weak up to 16 for VeryStrong.
 */
using UnityEngine;

public class NoodleVibrate
{
	public static void VeryStrong(){
		Vibration.CreateOneShot(16);
	}

	public static void Strong(){
		Vibration.CreateOneShot(12);
	}

	public static void Mid(){
		Vibration.CreateOneShot(8);
	}

	public static void Weak(){
		Vibration.CreateOneShot(4);
	}

	public static void Notify(){
		Vibration.CreateWaveform(new long[]{0,10,150,10}, -1);
	}

	public static void Success(){
		Vibration.CreateWaveform(new long[]{0,10,120,15}, -1);
	}

	public static void Failure(){
		Vibration.CreateWaveform(new long[]{0,10,70,10,70,15,70,7}, -1);
	}
}
