// Stand-in for Stan's Assets' Android Native GooglePlayerTemplate (Google Play Games can't be had here).

public class GooglePlayerTemplate
{
	private readonly string _playerId;
	private readonly string _name;
	private readonly string _iconImageUrl;

	public GooglePlayerTemplate(string playerId, string name, string iconImageUrl)
	{
		_playerId = playerId;
		_name = name;
		_iconImageUrl = iconImageUrl;
	}

	public string playerId
	{
		get { return _playerId; }
	}

	public string name
	{
		get { return _name; }
	}

	public string iconImageUrl
	{
		get { return _iconImageUrl; }
	}
}
