/*
 * Serializable social account details: name, picture link, email, gender and an age range given by
 * two integer bounds.
 */
using UnityEngine;

[System.Serializable]
public class UserSocialProfileData 
{
	public string userName;
	public string profileUrl;
	public string email;
	public string gender;
	public int ageRangeMin;
	public int ageRangeMax;
}
