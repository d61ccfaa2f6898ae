/*
 * Holds one server entry: host, port, id, display name and status, all set by the single
 * constructor.
 */
using System;

public class ServerInfo
{
	public string mHost = String.Empty;
	public int mPort;
	public int mServerId = -1;
	public int mStatus = -1;
	public string mServerName = String.Empty;

	public ServerInfo(string host, int port, int serverId, string svName, int svStatus)
	{
		this.mHost = host;
		this.mPort = port;
		this.mServerId = serverId;
		this.mServerName = svName;
		this.mStatus = svStatus;
	}
}
