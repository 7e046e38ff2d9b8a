/*
 * Animates the tiles of a sliding puzzle and keeps per-puzzle medal progress. Each Peça holds its
 * solved position and a slot number; troca_lugar swaps slot numbers with the empty tile, then
 * moves both tiles to each other's position at the same time. Puzzle_Score keeps three medal flags
 * for one puzzle with the points each medal pays.
 */
using UnityEngine;
using System.Collections;

public class Peça : MonoBehaviour 
{
    public Vector3 pos_soluçao;
    public int current_Pos;

    public float anim_speed = 6;

    public IEnumerator troca_lugar(Peça vazia)
    {
        Vector3 pos = vazia.transform.position;
        int valor = vazia.current_Pos;
        vazia.current_Pos = this.current_Pos;
        this.current_Pos = valor;
        
        // Started by name, so renaming mover_peça stops both moves; this coroutine waits only on
        // its own tile's move, which lasts as long as the empty tile's when their anim_speed
        // values match.
        vazia.StartCoroutine("mover_peça",transform.position);
        yield return StartCoroutine("mover_peça", pos);

    }

    public IEnumerator mover_peça(Vector3 destino)
    {
        float i = 0;
        Vector3 origem = transform.position;


        while (i < 1)
        {

            // i passes 1 after about 1/anim_speed seconds (about 0.17 s at 6); Vector3.Lerp clamps
            // i, so the last frame lands on destino.
            i += Time.deltaTime * anim_speed;
            transform.position = Vector3.Lerp(origem, destino, i);
            yield return 0;
        }

    }


}



public class Puzzle_Score
{
    public bool[] completed_medals;
    public int[] medal_points;
    public int difficulty;

    public Puzzle_Score(bool[] completed_medals, int difficulty, int[] medal_points)
    {
        this.completed_medals = completed_medals;
        this.difficulty = difficulty;
        this.medal_points = medal_points;
    }

    /// <summary>
    /// Completion means only that the last medal flag is set.
    /// </summary>
    public bool IsCompleted()
    {
        if (completed_medals[completed_medals.Length-1])
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Returns 0 for a medal already held, so each medal pays once; e.g. points {10, 20, 30} and
    /// medal 2 not yet held give 30.
    /// </summary>
    public int Get_Points(int medal)
    {
        if (completed_medals[medal])
        {
            return 0;
        }

        return medal_points[medal];

    }
}
