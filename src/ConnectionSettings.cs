namespace calsaRen
{
	internal partial class ConnectionSettings
	{
		private string host;

		private string port;

		private string apiKey;

		private string endpoint;

		private string userName;

		private string password;

		private string database;

		internal string Host
		{
			get
			{
				return host;
			}
			set
			{
				host = value;
			}
		}

		internal string Port
		{
			get
			{
				return port;
			}
			set
			{
				port = value;
			}
		}

		internal string ApiKey
		{
			get
			{
				return apiKey;
			}
			set
			{
				apiKey = value;
			}
		}

		internal string Endpoint
		{
			get
			{
				return endpoint;
			}
			set
			{
				endpoint = value;
			}
		}

		internal string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		internal string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		internal string Database
		{
			get
			{
				return database;
			}
			set
			{
				database = value;
			}
		}

		/// <summary>
		/// Each argument is stored unchanged, with no check for null or empty values, so callers
		/// must validate host, port and credentials themselves. Port is kept as a string, so it is
		/// never parsed or range-checked here.
		/// </summary>
		internal ConnectionSettings(string host, string port, string apiKey, string endpoint, string userName, string password, string database)
		{
			// These two calls run before any property is assigned, so anything they do sees all
			// seven settings still null.
			PrepareOutput();
			ci4OHnqXNicBCSws0cA(this);
			this.Host = host;
			this.Port = port;
			this.ApiKey = apiKey;
			this.Endpoint = endpoint;
			this.UserName = userName;
			this.Password = password;
			this.Database = database;
		}

		/// <summary>
		/// Runs once, before the first instance is built or any static member is used.
		/// </summary>
		static ConnectionSettings()
		{
			InitializeStatics();
		}

		internal static void PrepareOutput()
		{
			StartupHost.AppHost.SpOMb5lzbs6F0();
		}

		internal static void InitializeStatics()
		{
			Bootstrap.AppStartup.kLjw4iIsCLsZtxc4lksN0j();
		}
	}
}
