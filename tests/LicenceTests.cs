/*
 * Checks LicenceChalengeCalculator on a fixed key. The challenge response must be repeatable and
 * must vary with the challenge, and its first 16 bytes must match the user ID. The format check
 * must refuse the key, and scrambling must be repeatable and differ between keys.
 */
using System;
using System.Linq;
using Xunit;

public class LicenceTests
{
	// Made up; its check characters don't match.
	private const string Key = "QWERT-YUIOP-ASDFG-HJKLZ";

	[Fact]
	public void ChallengeResponseDependsOnTheChallenge()
	{
		var challenge = Guid.NewGuid();
		var response = LicenceChalengeCalculator.GetChallengeResponse(Key, challenge);

		Assert.Equal(response, LicenceChalengeCalculator.GetChallengeResponse(Key, challenge));
		Assert.NotEqual(response, LicenceChalengeCalculator.GetChallengeResponse(Key, Guid.NewGuid()));
	}

	[Fact]
	public void UserIdIsTheStartOfTheResponseToTheEmptyChallenge()
	{
		// The response is Base64 text. Take(16) supplies exactly the 16 bytes that the Guid
		// byte-array constructor requires.
		var response = Convert.FromBase64String(LicenceChalengeCalculator.GetChallengeResponse(Key, Guid.Empty));

		Assert.Equal(new Guid(response.Take(16).ToArray()), LicenceChalengeCalculator.GetUserIdFromLicenceKey(Key));
		// Also shows that the user ID is the same on every call for a given key.
		Assert.Equal(LicenceChalengeCalculator.GetUserIdFromLicenceKey(Key), LicenceChalengeCalculator.GetUserIdFromLicenceKey(Key));
	}

	[Fact]
	public void FormatCheckRefusesMismatchedCheckCharacters()
	{
		Assert.False(LicenceChalengeCalculator.LicenceAppearsValid(Key));
	}

	[Fact]
	public void ScrambleIsStableAndDiffersBetweenKeys()
	{
		Assert.Equal(LicenceChalengeCalculator.ScrambleLicenceKey(Key), LicenceChalengeCalculator.ScrambleLicenceKey(Key));
		Assert.NotEqual(LicenceChalengeCalculator.ScrambleLicenceKey(Key), LicenceChalengeCalculator.ScrambleLicenceKey("ZXCVB-NMASD-FGHJK-LQWER"));
	}
}
