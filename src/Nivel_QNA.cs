/*
 * Four grade values declared in the order C, B, A, S, numbered 0 to 3.
 */
using UnityEngine;

public enum Nivel_QnA
{
    C,
    B,
    A,
    S
}
