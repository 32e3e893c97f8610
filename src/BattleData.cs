/*
 * Static state that lives across scene loads: the next scene name, three story flags, and two
 * fixed 20-slot story lists with a load index and a load count.
 */
using UnityEngine;

public static class BattleData {
	public static string	NextSceneName;

	public static bool	StoryOnlyFlag	= false;
	public static bool	StoryStartFlag	= false;
	public static bool	StoryEndFlag	= false;

	public static string[] StoryPrevList = new string[20];
	public static string[] StoryAfterList = new string[20];

	public static int	StoryLoadIndex = 0;
	public static int	StoryLoadMax = 0;
}
