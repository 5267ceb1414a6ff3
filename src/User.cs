/*
 * Holds a user's numeric id and fbid, and packs both into a string-keyed dictionary under those
 * names.
 */
using System;
using System.Collections.Generic;

public class User
{
	public long		userid;
	public string	fbid;
	
	public Dictionary<string, System.Object> ToDictionary( )
	{
		Dictionary<string, System.Object > dict = new Dictionary<string, System.Object>()
		{
			{ "userid", userid },
			{ "fbid", fbid}
		};
		return dict;
	}
}
