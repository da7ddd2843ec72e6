using System.IO;
using System.Text;
using System.Xml;

namespace RenteVik.Utilities
{
    class WriteXML
    {
        private string m_strFileName = "";
        private bool m_bBroadcomTarget;

        public WriteXML(string filename, bool broadcomTarget = false)
        {
            m_strFileName = filename;
            m_bBroadcomTarget = broadcomTarget;
        }

        public void WriteDASHConfigXML(ProvisioningData pData)
        {
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;

            xws.IndentChars = ("    ");

            xws.NewLineChars = System.Environment.NewLine;

            xws.NewLineHandling = NewLineHandling.Replace;

            xws.OmitXmlDeclaration = false;

            xws.Encoding = Encoding.UTF8;

            using (XmlWriter writer = XmlWriter.Create(m_strFileName, xws))
            {
                writer.WriteStartElement("DASHPROVISIONSETTINGS");
                    writer.WriteStartElement("MANAGEMENTTARGET");
                        WriteGlobalSettings(writer, pData.ports);
                        WriteUsersDetails(writer, pData);
                        WriteADDetails(writer);
                    writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
            }
        }
        
        private void WriteGlobalSettings(XmlWriter writer, Ports ports)
        {
            writer.WriteStartElement("GLOBAL");
                if (m_bBroadcomTarget)
                {
                    writer.WriteElementString("ENABLEDASHTARGET", "true");
                }
                WriteHTTPTags(writer,ports);
                WriteHTTPTags(writer,ports,false);
            writer.WriteEndElement();
        }
    
        private void WriteHTTPTags(XmlWriter writer, Ports ports, bool HTTPS = true)
        {
            string HTTPTypeName = string.Empty;
            string HTTPPorts = string.Empty;
            string HTTPEnable = "true";

            if (!HTTPS)
            {
                HTTPTypeName = "HTTP";
                HTTPPorts = ports.httpPortNumber.ToString();
                HTTPEnable = ports.enableHTTP.ToString().ToLower();
            }
            else
            {
                HTTPTypeName = "HTTPS";
                HTTPPorts = ports.httpsPortNumber.ToString();
            }
    
            //Write HTTP Settings
            writer.WriteStartElement(HTTPTypeName);
                writer.WriteElementString("ENABLESUPPORT", HTTPEnable);
                writer.WriteElementString("TCPIPPORT", HTTPPorts);
            if (m_bBroadcomTarget)
            {
                writer.WriteElementString("HTTPREALM",  "Broadcom Management Service");
                if(HTTPS)
                {
                    WriteHTTPSCertificates(writer,"DASHCA.cer", true);
                    WriteHTTPSCertificates(writer,"DASHCA.cer", false);
                }
                else
                {
                    writer.WriteElementString("LIMITTODISCOVERY", ports.limitToDiscovery.ToString().ToLower());
                }
            }
            writer.WriteEndElement();
        }
    
        private void WriteHTTPSCertificates(XmlWriter writer, string certPath, bool bPrivateCert = false)
        {
            string CertificateTag = string.Empty;
            if (bPrivateCert)
            {
                CertificateTag = "HTTPSTARGETTOCONSOLE";
            }
            else
            {
                CertificateTag = "HTTPSCONSOLETOTARGET";
            }

            writer.WriteStartElement(CertificateTag);
            writer.WriteElementString("CERTIFICATEPATH", certPath);
            writer.WriteEndElement();
        }
    
        private void WriteUsersDetails(XmlWriter writer, ProvisioningData pData)
        {
            writer.WriteStartElement("USERS");
                foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
                {
                    if (user.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)
                    {
                        writer.WriteStartElement("USER");
                        writer.WriteElementString("USERID", user.digestUser!.DASHUsername);
                        writer.WriteElementString("PASSWORD", user.digestUser!.Password);
                        if (m_bBroadcomTarget)
                        {
                            writer.WriteElementString("ORGANIZATION", pData.Companyname);
                        }

                        var enableUserStr = "true";
                        if (user.digestUser!.EnableUser == 0)
                        {
                            enableUserStr = "false";
                        }

                        writer.WriteElementString("ENABLE", enableUserStr);
                        WriteRolesDetails(writer, System.Enum.GetName(typeof(roleTypes), user.digestUser!.RoleID)!);
                        writer.WriteEndElement();
                    }
                }
            writer.WriteEndElement();
        }

        private void WriteRolesDetails(XmlWriter writer, string rolename)
        {
            writer.WriteStartElement("ROLES");
            writer.WriteElementString("ROLE", rolename + " Role");
            writer.WriteEndElement();
        }

        private void WriteADDetails(XmlWriter writer)
        {
            foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
            {
                if (user.AuthenticationType == DASHAuthentication.AuthenticationTypes.ADDomain)
                {
                    writer.WriteStartElement("ACTIVEDIRECTORY");
                        writer.WriteElementString("ENABLESUPPORT", "true");
                        writer.WriteElementString("ACTIVEDIRECTORY_SPNACCOUNT", user.adDetails.UserPN);
                        writer.WriteElementString("SPNACCOUNT_PASSWORD", user.adDetails.ServicePwd);
                        WriteADGroupsDetails(writer, user.adDetails.SID);
                    writer.WriteEndElement();
                    return;
                }
            }
        }

        private void WriteADGroupsDetails(XmlWriter writer, string objectSID)
        {
            writer.WriteStartElement("ACTIVEDIRECTORY_GROUPS");
                WriteADGroupDetails(writer, objectSID);
            writer.WriteEndElement();
        }

        private void WriteADGroupDetails(XmlWriter writer, string objectSID)
        {
            writer.WriteStartElement("ACTIVEDIRECTORY_GROUP");
                writer.WriteElementString("GROUPNAME", "DASH Admins");
                writer.WriteElementString("OBJECTSID", objectSID);
                WriteRolesDetails(writer, "Administrator");
            writer.WriteEndElement();
        }
    }
}
