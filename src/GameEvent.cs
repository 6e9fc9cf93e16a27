/*
 * Names the kinds of game events as an enum inside a ScriptableObject.
 */
using UnityEngine;

public class GameEvent : ScriptableObject {
    public enum eventType {
        start,
        defeat,
        defeatedPlayer,
        otherDefeatedPlayer,
        win, changeTurn,
        endGame,
        comm_error,
        data_error,
        chat,
        taunt
    };
}
