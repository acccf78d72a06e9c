/*
 * Reports whether a JSON token has a given key, treating a null token or a null key name as having
 * no such key.
 */
using System;
using System.Data.SqlTypes;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static System.Net.WebRequestMethods;

namespace TransferLibrary
{
    public partial class tQuick
    {

        private Boolean alanVarMi(JToken token, string propertyName)
        {

            if (token != null)
            {
                // A missing key reads as null, but a key whose value is JSON null reads as a
                // null-typed token, so it still counts as present.
                if (propertyName != null && token[propertyName] != null)
                {
                    return true;
                }

            }

            return false;
        }
    }
}
