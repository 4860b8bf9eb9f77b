/// <summary>
/// Training progress of the current level; leaving the home screen zeroes it.
/// </summary>
public static class TrainController
{
    public static int _trained;
}
