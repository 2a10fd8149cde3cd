/*
 * Keeps score and spendable points in static fields that hold their values across scenes. AddScore
 * raises both by the same amount. SubtractPoints spends points only, so score only goes up through
 * AddScore or SetScore.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Score
{

    private static int score;
    private static int points;

    public static int GetScore()
    {
        return score;
    }

    public static void SetScore(int score)
    {
        Score.score = score;
    }

    public static int GetPoints()
    {
        return points;
    }

    public static void SetPoints(int points)
    {
        Score.points = points;
    }

    public static void AddScore(int amount)
    {
        score += amount;
        points += amount;
    }

    /// <summary>
    /// Spending is all or nothing. With 10 points, spending 12 returns false and leaves 10. A
    /// negative amount always passes and adds points.
    /// </summary>
    public static bool SubtractPoints(int amount)
    {
        if (points >= amount)
        {
            points -= amount;
            return true;
        }
        else
        { 
            return false; 
        }
    }
}
