/*
 * The band's musicians. Each name matches, ignoring case, the name of that musician's GameObject.
 */
public static class bandEnumerator
{
    public enum BandMembers
    {
        Guitarist,
        Bassist,
        Vocalist,
        Drummer
    }
}
