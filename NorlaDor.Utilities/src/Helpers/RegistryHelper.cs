/*
 * Reads, writes and deletes values under HKEY_LOCAL_MACHINE by subkey path and value name. Read
 * throws on failure; the other methods catch every exception and return false.
 */
using System;
using System.Security.AccessControl;
using Microsoft.Win32;

using System.Security.Principal;


namespace NorlaDor.Utilities.Helpers
{
	public class RegistryHelper
	{
		/// <summary>
		/// 레지스트리 값을 읽습니다.
		/// </summary>
		/// <returns>레지스트리 값</returns>
		public static T Read<T>(string subKey, string part, T defaultValue)
		{
			RegistryKey reg;

			try
			{
				// A missing subkey leaves reg null, so the next line throws into the catch below.
				using (reg = Registry.LocalMachine.OpenSubKey(subKey))
				{
					// Null falls back to defaultValue only if T accepts null; otherwise unboxing
					// throws.
					var value = (T)reg.GetValue(part);
					return value != null ? value : defaultValue;
				}
			}
			catch (Exception ex)
			{
				throw new NullReferenceException(string.Format("[{0}] 키값이 Registry에 존재하지 않습니다.", subKey), ex);
			}
		}

		public static bool SaveValue(string subKey, string part, Object data)
		{
			try
			{
				// Creating first lets the writable open below succeed for a new subkey.
				Registry.LocalMachine.CreateSubKey(subKey).Close();
				using (var reg = Registry.LocalMachine.OpenSubKey(subKey, true))
				{
					reg.SetValue(part, data, RegistryValueKind.String);
					reg.Close();
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool EditValue(string subKey, string part, Object data)
		{
			try
			{
				// No subkey is created here, so a missing one returns false.
				using (var reg = Registry.LocalMachine.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl))
				{
					var registryKeyAc = reg.GetAccessControl(AccessControlSections.Access);
					registryKeyAc.SetGroup(new NTAccount("Administrators"));
					registryKeyAc.SetOwner(new NTAccount("Administrators"));
					// False lets the key inherit access rules from its parent.
					registryKeyAc.SetAccessRuleProtection(false, false);
					reg.SetAccessControl(registryKeyAc);

					reg.SetValue(part, data, RegistryValueKind.String);
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool RemoveValue(string subKey, string part)
		{
			try
			{
				// Deletes only the named value; a missing key or value fails.
				using (var reg = Registry.LocalMachine.OpenSubKey(subKey, true))
				{
					reg.DeleteValue(part);
				}

				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
