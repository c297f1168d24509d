/*
 * Checks that the sign-in values written through PersistentProperties survive a Reload from
 * storage and are gone after ClearAll, using a storage folder private to the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaVia.Base;
using Xunit;

namespace Tests.Base {
	public class PersistentPropertiesTests {
		[Fact]
		public void SignInValues_OutliveARestart_UntilClearAll() {
			// A new GUID in "N" form names a fresh folder for each run, so no values from earlier
			// runs leak in; the Reload that follows reads that empty folder.
			StorageManager.InternalDirectory=Path.Combine(Path.GetTempPath(),"Tests.Base."+Guid.NewGuid().ToString("N"));
			PersistentProperties.Reload();
			try {
				PersistentProperties.RegKeyNum=42;
				PersistentProperties.LoginToken="token";
				PersistentProperties.EConnectorVersion=new Version(22,4,31,0);
				PersistentProperties.DictDbFilename=new Dictionary<string,string> { ["42_0"]="db42.sqlite" };
				PersistentProperties.Reload();//as at the next start of the app
				Assert.Equal(42,PersistentProperties.RegKeyNum);
				Assert.Equal("token",PersistentProperties.LoginToken);
				Assert.Equal(new Version(22,4,31,0),PersistentProperties.EConnectorVersion);
				Assert.Equal("db42.sqlite",PersistentProperties.DictDbFilename["42_0"]);
				PersistentProperties.ClearAll().Wait();
				PersistentProperties.Reload();
				Assert.Equal(0,PersistentProperties.RegKeyNum);
				Assert.Null(PersistentProperties.LoginToken);
				Assert.Null(PersistentProperties.DictDbFilename);
			}
			finally {
				// The finally block clears and deletes the folder even when an assertion fails, so
				// the static properties start empty for later tests.
				PersistentProperties.ClearAll().Wait();
				Directory.Delete(StorageManager.InternalDirectory,true);
			}
		}
	}
}
