using System;

namespace Zalroto.Common.Config
{
	/// <summary>
	/// One version of the settings file layout; each schema knows the one before it, so that
	/// <see cref="UpgradeFromPreviousSchema"/> can import and delete an older file.
	/// </summary>
	public interface IConfigSchema
	{
		IConfigAdapter ConfigAdapter { get; }
		IConfigSchema PreviousSchema { get; }
		bool SchemaExists { get; }
		DateTime SchemaUpgradedOn { get; }
		int SchemaVersion { get; }

		void Delete();
		bool UpgradeFromPreviousSchema(bool createIfNecessary);
	}
}
