namespace TestConnexionJALRATO.Properties
{
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0" )]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = ( (Settings)( global::System.Configuration.ApplicationSettingsBase.Synchronized( new Settings() ) ) );

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute( "" )]
		public string Serveur
		{
			get
			{
				return ( (string)( this[ "Serveur" ] ) );
			}
			set
			{
				this[ "Serveur" ] = ( value );
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute( "" )]
		public string BaseDeDonnees
		{
			get
			{
				return ( (string)( this[ "BaseDeDonnees" ] ) );
			}
			set
			{
				this[ "BaseDeDonnees" ] = ( value );
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute( "" )]
		public string Societe
		{
			get
			{
				return ( (string)( this[ "Societe" ] ) );
			}
			set
			{
				this[ "Societe" ] = ( value );
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute( "" )]
		public string UtilisateurSQL
		{
			get
			{
				return ( (string)( this[ "UtilisateurSQL" ] ) );
			}
			set
			{
				this[ "UtilisateurSQL" ] = ( value );
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute( "" )]
		public string SageID
		{
			get
			{
				return ( (string)( this[ "SageID" ] ) );
			}
			set
			{
				this[ "SageID" ] = ( value );
			}
		}

		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute( "http://api.ipify.org" )]
		public string ServiceIPPublique
		{
			get
			{
				return ( (string)( this[ "ServiceIPPublique" ] ) );
			}
		}
	}
}
