/*
 * Holds the database root path name for a Unity test table.
 */
using UnityEngine;

using Firebase.Database;
using Firebase.Auth;

namespace BrateDor.Db {
	public class UnityTestTable {

		public const string dbPath = "unity-test-table";
	}
}
