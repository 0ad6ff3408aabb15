/// <summary>
/// The second tutorial panel (gun and closing hints); it behaves as TutorialAnimation.
/// </summary>
public class TutorialAnimSimple : TutorialAnimation {
}
