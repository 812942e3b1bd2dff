// Stand-in for the TelroNor web portal's game SDK: score submission only, recorded and printed.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The portal link; instance is always there. Submitted scores are kept in submittedScores.
/// </summary>
public class TelroNorGame
{
	public static readonly TelroNorGame instance = new TelroNorGame();

	/// <summary>
	/// Every score submitted so far, oldest first.
	/// </summary>
	public readonly List<int> submittedScores = new List<int>();

	public void SubmitScore(int score)
	{
		submittedScores.Add(score);
		Debug.Log("TelroNorGame: score submitted: " + score);
	}
}
