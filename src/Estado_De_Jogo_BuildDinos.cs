/*
 * Phases of one game mode, with a loading phase before Start and before Playing.
 */
using UnityEngine;

public enum Estado_De_Jogo_BuildDinos 
{ 
	Loading_Start, 
	Start, 
	Loading_Playing, 
	Playing, 
	End 
}
