using UnityEngine;
using System.Security.Cryptography;

using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Inherits all ranking and listener behaviour; its Start and Update do nothing.
/// </summary>
public class RankingManagerTemp : RankingManager
{
	// Use this for initialization

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
