/*
 * Three difficulties; values 0 to 2 become sliding puzzle levels 1 to 3.
 */
using UnityEngine;

public enum Dificuldade { Easy, Medium, Hard }
