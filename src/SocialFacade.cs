/*
 * Reports whether the platform's local user is signed in.
 */
using UnityEngine;

public static class SocialFacade
{
	public static bool IsAuthenticated()
	{
		return Social.localUser.authenticated;
	}
}
