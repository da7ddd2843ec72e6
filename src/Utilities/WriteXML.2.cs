using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RenteVik.Utilities
{
    /// <summary>
    /// This class writes a Provisioning XML
    /// </summary>
    class WriteXML
    {
        /// <summary>
        /// This constctor will initialize m_strFileName
        /// </summary>
        /// <param name="filename"></param>
        public WriteXML(string filename, bool broadcomTarget = false)
        {
            m_strFileName = filename;
            m_bBroadcomTarget = broadcomTarget;
        }

        /// <summary>
        /// This method will write the Xml file.
        /// </summary>
        public void WriteDASHConfigXML(ProvisioningData pData)
        {
            using (XmlWriter writer = XmlWriter.Create(m_strFileName))
            {
                // <DASHPROVISIONSETTINGS>
                writer.WriteStartElement("DASHPROVISIONSETTINGS");

                // <MANAGEMENTTARGET>
                writer.WriteStartElement("MANAGEMENTTARGET");

                WriteGlobalSettings(writer, pData.ports);

                WriteUsersDetails(writer, pData.users);

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
            }
        }

        /// <summary>
        /// This method will write the global settings of the config.
        /// </summary>
        /// <param name="writer"></param>
        private void WriteGlobalSettings(XmlWriter writer, Ports ports)
        {
            // <GLOBAL>.
            writer.WriteStartElement("GLOBAL");

            if (m_bBroadcomTarget)
            {
                // <ENABLEDASHTARGET>
                writer.WriteElementString("ENABLEDASHTARGET", "true");
            }

            WriteHTTPTags(writer, ports, true);

            WriteHTTPTags(writer, ports, false);

            // </GLOBAL>
            writer.WriteEndElement();
        }

        /// <summary>
        /// This method will write the HTTP/S sections of the config.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="ports"></param>
        /// <param name="HTTPS"></param>
        private void WriteHTTPTags(XmlWriter writer, Ports ports, bool HTTPS = true)
        {
            string strTag = string.Empty;
            string TCPIPPort = string.Empty;
            string strHTTPEnabled = "true";

            if (!HTTPS)
            {
                strTag = "HTTP";
                TCPIPPort = ports.httpPortNumber.ToString();
                strHTTPEnabled = ports.enableHTTP.ToString().ToLower();
            }
            else
            {
                strTag = "HTTPS";
                TCPIPPort = ports.httpsPortNumber.ToString();
            }

            // <HTTP/HTTPS>.
            writer.WriteStartElement(strTag);

            writer.WriteElementString("ENABLESUPPORT", strHTTPEnabled);
            writer.WriteElementString("TCPIPPORT", TCPIPPort);
            if (m_bBroadcomTarget)
            {
                // <HTTPREALM>
                writer.WriteElementString("HTTPREALM", "Broadcom Management Service");
                // <HTTPS>
                if (HTTPS)
                {
                    WriteHTTPSCertificates(writer, "DASHCA.cer", true);
                    WriteHTTPSCertificates(writer, "DASHCA.cer");
                }
                // <HTTP>
                else
                {
                    // <LIMITTODISCOVERY>
                    writer.WriteElementString("LIMITTODISCOVERY", "true");
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// This method will write HTTPS's certificates.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="certPath"></param>
        /// <param name="bPrivateCert"></param>
        private void WriteHTTPSCertificates(XmlWriter writer, string certPath, bool bPrivateCert = false)
        {
            string strActiveTag = string.Empty;

            if (bPrivateCert)
            {
                // <HTTPSTARGETTOCONSOLE>
                strActiveTag = "HTTPSTARGETTOCONSOLE";
            }
            else
            {
                // <HTTPSCONSOLETOTARGET>
                strActiveTag = "HTTPSCONSOLETOTARGET";
            }

            writer.WriteStartElement(strActiveTag);

            writer.WriteElementString("CERTIFICATEPATH", certPath);

            // </HTTPS...>
            writer.WriteEndElement();
        }

        /// <summary>
        /// This method will write user's information/credentials.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="users"></param>
        private void WriteUsersDetails(XmlWriter writer, List<Users> users)
        {
            writer.WriteStartElement("USERS");
            for (int i = 0; i < users.Count; i++)
            {
                WriteUserDetail(writer, users[i]);
            }
            // </USERS>
            writer.WriteEndElement();
        }

        /// <summary>
        /// This method will write a single user attribute in xml file
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="userDetails"></param>
        private void WriteUserDetail(XmlWriter writer, Users userDetails)
        {
            // <USER>
            writer.WriteStartElement("USER");

            // <USERID>
            writer.WriteElementString("USERID", userDetails.Username);
            // <PASSWORD>
            writer.WriteElementString("PASSWORD", userDetails.Password);

            if (m_bBroadcomTarget)
            {
                // <ORGANIZATION>
                string strName = "IT";
                if(File.Exists(Global.dataFilepath)) 
                    strName = JsonConvert.DeserializeObject<Organization>(File.ReadAllText(Global.dataFilepath), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None }).Configuration.OrganizationName;
                writer.WriteElementString("ORGANIZATION", strName);
            }

            writer.WriteElementString("ENABLE", userDetails.Enable.ToString().ToLower());

            WriteRolesDetails(writer, userDetails.Role);

            // </USER>
            writer.WriteEndElement();
        }

        /// <summary>
        /// This method will write roles
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="rolename"></param>
        private void WriteRolesDetails(XmlWriter writer, string rolename)
        {
            writer.WriteStartElement("ROLES");
            writer.WriteElementString("ROLE", rolename);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write Active Directory settings.
        /// </summary>
        private void WriteADDetails(XmlWriter writer)
        {
            writer.WriteStartElement("ACTIVEDIRECTORY");
            
            writer.WriteElementString("ENABLESUPPORT", "false");
            writer.WriteElementString("ACTIVEDIRECTORY_SPNACCOUNT", "AD_Username");
            writer.WriteElementString("SPNACCOUNT_PASSWORD", "spnpassword");

            WriteADGroupsDetails(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Write Active Directory group settings.
        /// </summary>
        private void WriteADGroupsDetails(XmlWriter writer)
        {
            writer.WriteStartElement("ACTIVEDIRECTORY_GROUPS");
            WriteADGroupDetails(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write Active Directory group detail.
        /// </summary>
        private void WriteADGroupDetails(XmlWriter writer)
        {
            writer.WriteStartElement("ACTIVEDIRECTORY_GROUP");
            writer.WriteElementString("GROUPNAME", "DASH Admins Group");
            writer.WriteElementString("OBJECTSID", "S-0-0-00-0000000000-0000000000-0000000000-0000");

            WriteRolesDetails(writer, "Administrator");

            writer.WriteEndElement();
        }

        // member variable
        private string m_strFileName;
        private bool m_bBroadcomTarget;
    }
}
