/*
 * Holds one card-passing rule, set by the constructor: where cards go and how many.
 */
using UnityEngine;

public class NovaCardPass {

    public enum CardPassedBy {
        NONE,
        ALL,     // others pass to you
        MASTER
    }

    public enum CardPassing {
        NONE,
        LEFT,
        RIGHT,
        ACROSS,
        DECK,
    }

    public CardPassing passWhere;
    public int noPassCards;  // no of cards

    public NovaCardPass(CardPassing toWhom, int noCards) {
        passWhere = toWhom;
        noPassCards = noCards;
    }

}
