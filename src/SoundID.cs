/// <summary>
/// Indexes into SoundManager.CutsceneSounds for the outro lines.
/// </summary>
public static class SoundID {
	public const int Poem = 0;
	public const int NicePlaceA = 1;
	public const int NicePlaceADown = 2;
	public const int NicePlaceB = 3;
	public const int NicePlaceBDown = 4;
	public const int NicePlaceC = 5;
	public const int NicePlaceCDown = 6;
	public const int Island = 7;
	public const int OnAWalk = 8;
	public const int Room = 9;
}
