/*
 * Phases of a question game, from loading through difficulty choice, answering and end.
 */
using UnityEngine;

public enum Estado_de_Jogo_QnA
{
    Loading_Start,
    Difficulty,
    Loading_Playing,
    Playing,
    Answered,
    End
}
