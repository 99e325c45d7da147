/*
 * Supplies connection settings for the selected environment and builds them lazily: every static
 * getter calls InitConfig first. On its first call, InitConfig picks the socket host and port,
 * backend host, API root, URL scheme, ping target and encryption flag from runEnvironment and
 * stores them in a dictionary. After that, later changes to runEnvironment have no effect on these
 * values; only backendRoot can still be changed, through its setter.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkConfig
{
	
    /// <summary>
    /// No switch case matches Local, so Local and any undefined value fall to the default branch of
    /// InitConfig.
    /// </summary>
    public enum EnvironmentType
    {
        Local = 1,
        Staging = 2,
        Development = 3,
        Production = 4,
        Ixmezo = 5
    }

    // Assign selected environment to this variable, the change will reflect on those address variables below
    public static EnvironmentType runEnvironment = NetworkConfig.EnvironmentType.Production;
	
	/// <summary>
	/// Guards InitConfig so the dictionary is built once per run.
	/// </summary>
	private static bool isInitialize = false;

    private static Dictionary<string, string> environmentConfig;

	////Prevent Development and Production to release app
	private const bool preventProduction = false;


    //This is Flag which definded that the environment should use encryption
    private static bool isUsingEncryption = true;

    /// <summary>
    /// The switch gives each environment its values; only the default branch also switches the
    /// scheme from https to plain http.
    /// </summary>
    public static void InitConfig()
	{
		if(!isInitialize)
		{
            environmentConfig = new Dictionary<string, string>();

            string socketAddress = string.Empty;
            string socketPort = string.Empty;
            string backendAddress = string.Empty;
            string backendRoot = string.Empty;
            string pingDestination = string.Empty;
            string backendScheme = "https";


            switch (runEnvironment)
            {
                case EnvironmentType.Staging:
                    socketAddress = "203.0.113.10";
                    socketPort = "8089";
                    backendAddress = "203.0.113.10";
                    backendRoot = "/casino/api/";
                    pingDestination = "8.8.8.8";
                    isUsingEncryption = false;
                    break;
                case EnvironmentType.Development:
                    socketAddress = "203.0.113.20";
                    socketPort = "8089";
                    backendAddress = "203.0.113.20";
                    backendRoot = "/casino/api/";
                    pingDestination = "8.8.8.8";
                    isUsingEncryption = true;
                    break;
                case EnvironmentType.Production:
                    socketAddress = "203.0.113.30";
                    socketPort = "8089";
                    backendAddress = "api.casino-backend.example";
                    backendRoot = "/casino/api/";
                    pingDestination = "8.8.8.8";
                    isUsingEncryption = true;
                    break;
                case EnvironmentType.Ixmezo:
                    socketAddress = "game-gateway.example";
                    socketPort = "8089";
                    backendAddress = "game-gateway.example";
                    backendRoot = "/casino/api/";
                    pingDestination = "8.8.8.8";
                    isUsingEncryption = true;
                    break;
                default:
                    socketAddress = "127.0.0.1";
                    socketPort = "8080";
                    backendAddress = "127.0.0.1";
                    backendRoot = "/casino/api/";
                    pingDestination = "8.8.8.8";
                    isUsingEncryption = false;
                    backendScheme = "http";
                    break;
            }

            // These keys are the ones the properties read, so renaming one means changing both
            // places.
            environmentConfig["socketAddress"]          = socketAddress;
            environmentConfig["socketPort"]             = socketPort;
            environmentConfig["backendAddress"]         = backendAddress;
            environmentConfig["backendRoot"]            = backendRoot;
            environmentConfig["pingDestination"]        = pingDestination;
            environmentConfig["backendScheme"]          = backendScheme;

			Debug.Log("Game Connected to " + runEnvironment + " Server");
			isInitialize = true;
		}
	}

    public static string socketIPAddress
    {
        get
        {
            InitConfig();
            return environmentConfig["socketAddress"];
        }
    }

    public static string socketPort
    {
        get
        {
            InitConfig();
            return environmentConfig["socketPort"];
        }
    }

    public static string backendIPAddress
    {
        get
        {
            InitConfig();
            return environmentConfig["backendAddress"];
        }
    }

    public static string backendRoot
    {
        get
        {
            InitConfig();
            return environmentConfig["backendRoot"];
        }
        // InitConfig runs first so the dictionary exists and a later first build cannot overwrite
        // the assigned root.
        set
        {
            InitConfig();
            environmentConfig["backendRoot"] = value;
        }
    }

    public static string backendScheme
    {
        get
        {
            InitConfig();
            return environmentConfig["backendScheme"];
        }
    }

    public static string pingDestination
    {
        get
        {
            InitConfig();
            return environmentConfig["pingDestination"];
        }
    }
    /// <summary>
    /// InitConfig must run first because the field gets its environment value only there; before
    /// that it holds its initial true.
    /// </summary>
    public static bool IsUsingEncryption
    {
        get
        {
            InitConfig();
            return isUsingEncryption;
        }
    } 
}
