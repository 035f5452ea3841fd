/*
 * Settings shared by every level. Each controller reads isBlood in its Start.
 */
public class GlobalValue
{
    public static bool isBlood = false;
}
