namespace calsaRen
{
	internal partial class FieldDefinition
	{
		private string title;

		private string dataType;

		private string apiKey;

		private string flag;

		private string code;

		private string password;

		private string database;

		internal string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		internal string DataType
		{
			get
			{
				return dataType;
			}
			set
			{
				dataType = value;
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

		internal string Flag
		{
			get
			{
				return flag;
			}
			set
			{
				flag = value;
			}
		}

		internal string Code
		{
			get
			{
				return code;
			}
			set
			{
				code = value;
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
		/// Each argument is stored unchanged, with no check for null or empty values. The flag is
		/// kept as a string, so it is never parsed here.
		/// </summary>
		internal FieldDefinition(string title, string dataType, string apiKey, string flag, string code, string password, string database)
		{
			// These two calls run before any property is assigned, so anything they do sees all
			// seven values still null.
			PrepareOutput();
			CallBaseConstructor(this);
			this.Title = title;
			this.DataType = dataType;
			this.ApiKey = apiKey;
			this.Flag = flag;
			this.Code = code;
			this.Password = password;
			this.Database = database;
		}

		/// <summary>
		/// Runs once, before the first instance is built or any static member is used.
		/// </summary>
		static FieldDefinition()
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

		/// <summary>
		/// Stands where the base constructor is called; object's constructor has nothing to do.
		/// </summary>
		internal static void CallBaseConstructor(object instance)
		{
		}
	}
}
