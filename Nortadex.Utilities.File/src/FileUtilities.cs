/*
 * Provides helpers that append text to a file, rewrite access rules on a file or directory, and
 * reset file attributes. Each Boolean method returns true unless one of the exceptions it catches
 * occurs, in which case it returns false; any other exception propagates to the caller.
 * SetDirAccessRights catches nothing and returns nothing. The methods share no state, so they can
 * be called in any order.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Nortadex.Utilities.File
{
	public class FileUtilities
	{
        public Boolean AppendToFile(String file, String text)
        {
            StreamWriter sw = null;
            Boolean rc = true;

            try
            {
                // Passing true opens the file in append mode and creates it if it is absent; on
                // IOException the writer is closed only if it was constructed.
                sw = new StreamWriter(file, true);
                sw.Write(text);
                sw.Close();
            }
            catch (IOException)
            {
                if (sw != null)
                {
                    sw.Close();
                }
                rc = false;
            }
            return rc;
        }

        public bool AppendToFileCR(String file, String text)
        {
            bool rc = true;
            StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(file, true);
                // WriteLine adds the environment's newline after the text, which is the only
                // difference from AppendToFile.
                sw.WriteLine(text);
                sw.Close();
            }
            catch (IOException)
            {
                if (sw != null)
                {
                    sw.Close();
                }

                rc = false;
            }

            return rc;
        }

        public Boolean SetFileAccessRights(String file, FileSystemRights rights, AccessControlType access)
        {
            Boolean rc = true;

            try
            {
                FileSecurity fs = System.IO.File.GetAccessControl(file);
                // Both explicit and inherited rules are read, with identities resolved to account
                // names, so strUser can be passed back as an account name.
                AuthorizationRuleCollection rules = fs.GetAccessRules(true,true, typeof(NTAccount));

                foreach (FileSystemAccessRule rule in rules)
                {
                    String strUser = rule.IdentityReference.Value;

                    // rc is overwritten by each ModifyAccessRule call, so it reflects only the
                    // last rule reset, or stays true if every rule is FullControl.
                    if (rule.FileSystemRights != FileSystemRights.FullControl)
                    {
                        // The security is re-read on each pass so every reset builds on the
                        // previous SetAccessControl write.
                        FileSecurity fssec = System.IO.File.GetAccessControl(file);
                        FileSystemAccessRule accessRule = new FileSystemAccessRule(strUser, rights, access);
                        fssec.ModifyAccessRule(AccessControlModification.Reset, accessRule, out rc);
                        System.IO.File.SetAccessControl(file, fssec);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                rc = false;
            }
            // A platform without file ACLs, such as Mono, is treated like a denied access.
            catch (PlatformNotSupportedException)
            {
                rc = false;
            }

            return rc;
        }

        public void SetDirAccessRights(String dir, FileSystemRights rights, AccessControlType access)
        {
            DirectorySecurity ds = Directory.GetAccessControl(dir);
            // The identity is always the "Users" group, and the result of ModifyAccessRule is
            // discarded.
            FileSystemAccessRule fsa = new FileSystemAccessRule("Users", rights, access);
            Boolean rc = true;

            ds.ModifyAccessRule(AccessControlModification.Reset, fsa, out rc);
            Directory.SetAccessControl(dir, ds);
        }

        public Boolean SetFileAttribute(String file)
        {
            Boolean rc = true;

            try
            {
                // Normal clears every other attribute, read-only among them.
                System.IO.File.SetAttributes(file, FileAttributes.Normal);
            }
            catch (IOException)
            {
                rc = false;
            }
            catch (UnauthorizedAccessException)
            {
                rc = false;
            }

            return rc;
        }
	}
}
