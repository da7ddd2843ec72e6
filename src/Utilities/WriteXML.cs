/*
 * Writes provisioning data as an indented UTF-8 XML file. A root element holds one management
 * target with global HTTP and HTTPS settings, digest users with their roles, and at most one
 * Active Directory block. The flag given at construction adds extra elements: an enable flag, a
 * realm, certificate paths, the organization and a discovery limit. Ports and company name come
 * from the ProvisioningData passed in, while users and AD entries are read from
 * Global.provisioningData.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace RenteVik.Utilities
{
    class WriteXML
    {
        private string m_strFileName = "";
        private bool m_bBroadcomTarget;

        /// <summary>
        /// filename is created or overwritten by WriteDASHConfigXML; broadcomTarget decides, for
        /// this instance, whether the extra elements are written.
        /// </summary>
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

            // Replace makes line breaks inside text values use NewLineChars, the platform newline.
            xws.NewLineHandling = NewLineHandling.Replace;

            xws.OmitXmlDeclaration = false;

            xws.Encoding = Encoding.UTF8;

            // Each WriteStartElement must be closed by a matching WriteEndElement; the indentation
            // below mirrors the nesting, and leaving the using block closes the file.
            using (XmlWriter writer = XmlWriter.Create(m_strFileName, xws))
            {
                writer.WriteStartElement(Global.XMLTagConstants.DASHProvisionSettings);
                    writer.WriteStartElement(Global.XMLTagConstants.ManagementTarget);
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
            writer.WriteStartElement(Global.XMLTagConstants.Global);
                // Written before both protocol blocks, so it is the first child of the global
                // element.
                if (m_bBroadcomTarget)
                {
                    writer.WriteElementString(Global.XMLTagConstants.EnableDASHTarget, "true");
                }
                // HTTPS block first, through the default argument, then HTTP.
                WriteHTTPTags(writer,ports);
                WriteHTTPTags(writer,ports,false);
            writer.WriteEndElement();
        }
    
        /// <summary>
        /// Writes one protocol block with enable flag and port. HTTPS is always written as enabled;
        /// HTTP takes ports.enableHTTP, lowered because bool.ToString gives "True" or "False".
        /// </summary>
        private void WriteHTTPTags(XmlWriter writer, Ports ports, bool HTTPS = true)
        {
            string HTTPTypeName = string.Empty;
            string HTTPPorts = string.Empty;
            string HTTPEnable = "true";

            if (!HTTPS)
            {
                HTTPTypeName = Global.XMLTagConstants.ProtocolType_HTTP;
                HTTPPorts = ports.httpPortNumber.ToString();
                HTTPEnable = ports.enableHTTP.ToString().ToLower();
            }
            else
            {
                HTTPTypeName = Global.XMLTagConstants.ProtocolType_HTTPS;
                HTTPPorts = ports.httpsPortNumber.ToString();
            }
    
            //Write HTTP Settings
            writer.WriteStartElement(HTTPTypeName);
                writer.WriteElementString(Global.XMLTagConstants.EnableSupport, HTTPEnable);
                writer.WriteElementString(Global.XMLTagConstants.TCPIPPort, HTTPPorts);
            // The extra elements go inside the protocol element, before its closing tag.
            if (m_bBroadcomTarget)
            {
                writer.WriteElementString(Global.XMLTagConstants.Broadcom_HTTPRealm,  Global.XMLTagConstants.Broadcom_ManagementService);
                if(HTTPS)
                {
                    // Both certificate elements name the same certificate file; true selects the
                    // target-to-console tag, false the console-to-target one.
                    WriteHTTPSCertificates(writer,Global.XMLTagConstants.Broadcom_CertFileName, true);
                    WriteHTTPSCertificates(writer,Global.XMLTagConstants.Broadcom_CertFileName, false);
                }
                else
                {
                    // The discovery limit appears only in the HTTP block.
                    writer.WriteElementString(Global.XMLTagConstants.Broadcom_LimitDiscovery, ports.limitToDiscovery.ToString().ToLower());
                }
            }
            writer.WriteEndElement();
        }
    
        private void WriteHTTPSCertificates(XmlWriter writer, string certPath, bool bPrivateCert = false)
        {
            string CertificateTag = string.Empty;
            if (bPrivateCert)
            {
                CertificateTag = Global.XMLTagConstants.HTTPSTargetToConsole;
            }
            else
            {
                CertificateTag = Global.XMLTagConstants.HTTPSConsoleToTarget;
            }

            writer.WriteStartElement(CertificateTag);
            writer.WriteElementString(Global.XMLTagConstants.CertificatePath, certPath);
            writer.WriteEndElement();
        }
    
        /// <summary>
        /// Writes one user element per Digest entry with ID, password, enable flag and one role;
        /// other authentication types are skipped here.
        /// </summary>
        private void WriteUsersDetails(XmlWriter writer, ProvisioningData pData)
        {
            writer.WriteStartElement(Global.XMLTagConstants.DASHUsers);
                foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
                {
                    if (user.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)
                    {
                        writer.WriteStartElement(Global.XMLTagConstants.DASHUser);
                        writer.WriteElementString(Global.XMLTagConstants.DASHUserID, user.digestUser!.DASHUsername);
                        writer.WriteElementString(Global.XMLTagConstants.DASHPassword, user.digestUser!.Password);
                        if (m_bBroadcomTarget)
                        {
                            writer.WriteElementString(Global.XMLTagConstants.DASHOrganization, pData.Companyname);
                        }

                        var enableUserStr = "true";
                        // An EnableUser of 0 writes "false"; any other value writes "true".
                        if (user.digestUser!.EnableUser == 0)
                        {
                            enableUserStr = "false";
                        }

                        writer.WriteElementString(Global.XMLTagConstants.DASHUserEnable, enableUserStr);
                        // The role name is the roleTypes member name for RoleID plus " Role", so a
                        // member named X gives "X Role"; an undefined RoleID yields null, which
                        // concatenates to " Role".
                        WriteRolesDetails(writer, System.Enum.GetName(typeof(roleTypes), user.digestUser!.RoleID)!);
                        writer.WriteEndElement();
                    }
                }
            writer.WriteEndElement();
        }

        private void WriteRolesDetails(XmlWriter writer, string rolename)
        {
            writer.WriteStartElement(Global.XMLTagConstants.DASHRoles);
            writer.WriteElementString(Global.XMLTagConstants.DASHRole, rolename + " Role");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only the first ADDomain entry is written, since the return leaves the loop after it;
        /// with no such entry no AD element appears.
        /// </summary>
        private void WriteADDetails(XmlWriter writer)
        {
            foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
            {
                if (user.AuthenticationType == DASHAuthentication.AuthenticationTypes.ADDomain)
                {
                    writer.WriteStartElement(Global.XMLTagConstants.DASHAD);
                        writer.WriteElementString(Global.XMLTagConstants.EnableSupport, "true");
                        writer.WriteElementString(Global.XMLTagConstants.DASHAD_SPNAccount, user.adDetails.UserPN);
                        writer.WriteElementString(Global.XMLTagConstants.DASHAD_SPNPassword, user.adDetails.ServicePwd);
                        WriteADGroupsDetails(writer, user.adDetails.SID);
                    writer.WriteEndElement();
                    return;
                }
            }
        }

        private void WriteADGroupsDetails(XmlWriter writer, string objectSID)
        {
            writer.WriteStartElement(Global.XMLTagConstants.DASHAD_ADGroups);
                WriteADGroupDetails(writer, objectSID);
            writer.WriteEndElement();
        }

        private void WriteADGroupDetails(XmlWriter writer, string objectSID)
        {
            writer.WriteStartElement(Global.XMLTagConstants.DASHAD_ADGroup);
                // The group name is fixed and the group always gets the Administrator role; only
                // the SID comes from the entry.
                writer.WriteElementString(Global.XMLTagConstants.DASHAD_ADGroupName, "DASH Admins");
                writer.WriteElementString(Global.XMLTagConstants.DASHAD_ADObjectSID, objectSID);
                WriteRolesDetails(writer, "Administrator");
            writer.WriteEndElement();
        }
    }
}
