// ===============================================================================
// NovaStrategy.cs
// ===============================================================================
//      How a player picks its cards for the round

public class NovaStrategy {

    public enum PlayerMove {
        PlayHighestCardValue,
        PlayLowestCardValue,
        PlayHighestPoint,
        PlayLowestPoint,
        LOOSE
    }
}
