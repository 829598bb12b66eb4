using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Licence key helpers: challenge responses, user ids derived from keys, a format check and a
/// salted hash.
/// </summary>
public class LicenceChalengeCalculator
{
	private const string ch = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
	private const string scrambleSalt = "SCRAMBLE_SALT_PLACEHOLDER";

	// prime numbers used as salt in the key scrambling function (placeholder values)
	private static int[] scramblePrimes = new int[256];

	/// <summary>
	/// Takes a key and a challenge, and combines them into a response
	/// </summary>
	public static string GetChallengeResponse(string key, Guid challenge)
	{
		// Same key and challenge always give the same response.
		var sha256 = SHA256.Create();
		var challengeBytes = challenge.ToByteArray();

		// for each user(challenge), we have different scrambling factors of the key 
		var sp1 = scramblePrimes[Convert.ToInt32(challengeBytes[Convert.ToInt32(challengeBytes[0]) % 16])];
		var sp2 = scramblePrimes[Convert.ToInt32(challengeBytes[Convert.ToInt32(challengeBytes[1]) % 16])];
		var sp3 = scramblePrimes[Convert.ToInt32(challengeBytes[Convert.ToInt32(challengeBytes[2]) % 16])];

		// scramble the key using these prime salts
		// ReSharper disable once AccessToModifiedClosure
		var scrambledKey = key.Select(x => CharToScrambleByte(x, sp1, sp2, sp3)).ToArray();

		// final hash is the combination of the scrambled key with the challenge GUID
		var finalhash = sha256.ComputeHash(scrambledKey.Union(challengeBytes).ToArray());

		return Convert.ToBase64String(finalhash);
	}

	public static Guid GetUserIdFromLicenceKey(string licenceKey)
	{
		// Uses the empty GUID as challenge so a key always maps to the same id; the first 16 of 32
		// hash bytes form the GUID.
		var response = Convert.FromBase64String(GetChallengeResponse(licenceKey, default(Guid)));
		return new Guid(response.Take(16).ToArray());
	}

	private static byte CharToScrambleByte(char c, int sp1, int sp2, int sp3)
	{
		// The product wraps in int, is cut to 16 bits, then reduced to one byte.
		return (byte)((ushort)(c * sp1 * sp2 * sp3) % 256);
	}

	/// <summary>
	/// Offline format check: the key, with hyphens removed, needs at least 20 characters, and
	/// positions 2, 3, 8 and 10 must match check characters from four other positions each.
	/// </summary>
	public static bool LicenceAppearsValid(string licenceKey)
	{
		// placeholder salt values
		int[] salts = { 0, 0, 0, 0 };

		var unhypenated = licenceKey.Replace("-", string.Empty);
		return CheckChar(unhypenated[5], unhypenated[9], unhypenated[13], unhypenated[19], salts[0]) == unhypenated[2]
			&& CheckChar(unhypenated[6], unhypenated[7], unhypenated[14], unhypenated[18], salts[1]) == unhypenated[3]
			&& CheckChar(unhypenated[0], unhypenated[4], unhypenated[16], unhypenated[17], salts[2]) == unhypenated[8]
			&& CheckChar(unhypenated[1], unhypenated[11], unhypenated[12], unhypenated[15], salts[3]) == unhypenated[10];
	}

	public static char CheckChar(char c1, char c2, char c3, char c4, int salt)
	{
		// IndexOf gives -1 for a character outside the alphabet, which still goes into the sum.
		var c1v = ch.IndexOf(c1);
		var c2v = ch.IndexOf(c2);
		var c3v = ch.IndexOf(c3);
		var c4v = ch.IndexOf(c4);

		// Long arithmetic avoids overflow before the mod 36; a negative result would fail the
		// index.
		return ch[(int)((((long)c1v + c2v) * ((long)c3v + c4v) * salt) % 36)];
	}

	public static string ScrambleLicenceKey(string licenceKey)
	{
		var sha256 = SHA256.Create();
		// Salted SHA-256 of the key as Base64.
		var krypted = Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(scrambleSalt + licenceKey)));
		return krypted;
	}
}
