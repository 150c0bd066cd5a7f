public static class Gameplay
{
    public static void Build() { }
}
