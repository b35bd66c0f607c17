/*
 * Draws random numbers and maps them to yes/no results and star rarities from 1 to 5 through fixed
 * threshold ladders.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public static class ProbabilityCalculator
{
	private const double RARE1 = 0.5;
	private const double RARE2 = 0.2;
	private const double RARE3 = 0.02;
	/// <summary>
	/// Each call seeds UnityEngine.Random from four cryptographic bytes and reads one value in
	/// [0,1]. This resets Unity's shared random state, which any other code using
	/// UnityEngine.Random also sees.
	/// </summary>
	public static double GetRandomValue()
	{
		byte[] bytes = new byte[4];
		using var random = new RNGCryptoServiceProvider();
		random.GetBytes(bytes);
		int seed = BitConverter.ToInt32(bytes, 0);
		UnityEngine.Random.seed = seed;
		return UnityEngine.Random.value;
	}

    /// <summary>
    /// Uses &lt;=, so probability 1 always passes and probability 0 passes only on an exact 0.
    /// </summary>
    public static bool Judge(double probability)
    {
        if(GetRandomValue()<=probability)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Cumulative cutoffs give 5★ 1%, 4★ 4%, 3★ 15%, 2★ 30% and 1★ 50%.
	/// </summary>
	public static int CollectRarity()
	{
		var value = GetRandomValue();
		if (value < 0.01)
		{
			return 5;
		}
		else if (value < 0.05)
		{
			return 4;
		}
		else if (value < RARE2)
		{
			return 3;
		}
		else if (value < RARE1)
		{
			return 2;
		}
		return 1;
	}
	/// <summary>
	/// Difficulty 2 and 3 pick harder tables. Any other value, including 1, uses the normal table.
	/// </summary>
	public static int AdventureRarityByDifficulty(int difficulty = 1)
	{
		int rarity = 1;
		switch (difficulty)
		{
			case 2:
				rarity = AdventureHardRarity();
				break;
			case 3:
				rarity = AdventureHellRarity();
				break;
			default:
				//☆５－１％、☆４－４％、☆３－１５％、☆２ー３０％、☆１－５０％、
				rarity = AdventureNormalRarity();
				break;
		}

		return rarity;
	}

	private static int AdventureNormalRarity()
	{
		var value = GetRandomValue();
		if (value < 0.01)
		{
			return 5;
		}
		else if (value < 0.05)
		{
			return 4;
		}
		else if (value < RARE2)
		{
			return 3;
		}
		else if (value < RARE1)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// 5★ 3%, 4★ 7%, 3★ 30%, 2★ 30%, 1★ 30%.
	/// </summary>
	private static int AdventureHardRarity()
	{
		var value = GetRandomValue();
		if (value < 0.03)
		{
			return 5;
		}
		else if (value < 0.1)
		{
			return 4;
		}
		else if (value < 0.4)
		{
			return 3;
		}
		else if (value < 0.7)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// 5★ 5%, 4★ 10%, 3★ 35%, 2★ 40%, 1★ 10%.
	/// </summary>
	private static int AdventureHellRarity()
	{
		var value = GetRandomValue();
		if (value < 0.05)
		{
			return 5;
		}
		else if (value < 0.15)
		{
			return 4;
		}
		else if (value < 0.5)
		{
			return 3;
		}
		else if (value < 0.9)
		{
			return 2;
		}
		return 1;
	}

	public static int EquipEffectRarity()
	{
		var value = GetRandomValue();
		if (value < 0.01)
		{
			return 5;
		}
		else if (value < 0.05)
		{
			return 4;
		}
		else if (value < RARE2)
		{
			return 3;
		}
		else if (value < RARE1)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Boost is capped at 10 and moves weight from 1★ toward higher stars. At boost 0 the cutoffs
	/// are 0.3, 0.7, 0.9 and 0.95. At boost 10 they are 0, 0.4, 0.75 and 0.9. The leftover top
	/// slice gives 5★ only when expert is set, and 4★ otherwise.
	/// </summary>
	public static int EquipRarity(int boost = 0, bool expert = false)
	{
		if (boost >= 10)
		{
			boost = 10;
		}
		double normalRate = 0.3 - (boost * 0.03);
		double hightRate = 0.2 + (boost * 0.015);
		double urRate = 0.05 + (boost * 0.01);
		var value = GetRandomValue();
		if (value < normalRate)
		{
			return 1;
		}
		else if (value < normalRate + 0.4)
		{
			return 2;
		}
		else if (value < normalRate + 0.4 + hightRate)
		{
			return 3;
		}
		else if (value < normalRate + 0.4 + hightRate + urRate)
		{
			return 4;
		}
		else if (expert)
		{
			return 5;
		}


		return 4;
	}
}
