using System;
using System.Xml;
using IWshRuntimeLibrary;

namespace FunctionLibrary
{
    public class ReadCFG
    {

        /// <summary>
        /// Holds the attribute values from the last GetConfigure call; null until then.
        /// </summary>
        private string[] attributeValues = null;
        XmlDocument xmlDoc = new XmlDocument();
        /// <summary>
        /// Shared across all instances; Loadcfg fills it in document order and later calls
        /// overwrite it.
        /// </summary>
        public static string[] NodeValues = new string[7];

        public ReadCFG() { }
        public string[] Action
        {
            get
            {
                return attributeValues;
            }
        }
        public void Loadcfg(string SkinPath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(System.IO.Path.GetFullPath(SkinPath));
            XmlNode node = xmlDoc.DocumentElement;
            int i = 0;
            // Each child element of the root must have a first child node, and there can be at
            // most seven children, or the index throws.
            foreach (XmlNode n in node.ChildNodes)
            {
                NodeValues[i] = n.FirstChild.Value;
                i++;
            }
        }
        /// <summary>
        /// Same parse as Loadcfg, but into a fresh array that is returned, leaving NodeValues
        /// untouched.
        /// </summary>
        public string[] LoadcfgS(string SkinPath)
        {
            string[] str = new string[7];
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(System.IO.Path.GetFullPath(SkinPath));
            XmlNode node = xmlDoc.DocumentElement;
            int i = 0;
            foreach (XmlNode n in node.ChildNodes)
            {
                str[i] = n.FirstChild.Value;
                i++;
            }
            return str;
        }
        /// <summary>
        /// 动态实现获取属性及属性值
        /// </summary>
        /// <param name="strNode">XML节点</param>
        /// <param name="xmlFilePath">XML文件的相对路径</param>
        /// <returns></returns>
        public string[] GetConfigure(string strNode, string xmlFilePath)
        {
            // Clearing the resolver stops the loaded XML from pulling in external entities or
            // DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(System.IO.Path.GetFullPath(xmlFilePath));
            //获取节点
            XmlNode xNode = xmlDoc.SelectSingleNode(strNode);
            //获取该结点的所有属性
            attributeValues = GetValue(xNode, attributeValues);
            return attributeValues;
        }
        /// <summary>
        /// 实现获取属性名称及属性值的通用方法
        /// </summary>
        /// <param name="xNode">XML节点</param>
        /// <param name="atts">存储值的数组</param>
        /// <returns></returns>
        private string[] GetValue(XmlNode xNode, string[] atts)
        {
            //获取该结点的所有属性
            XmlAttributeCollection xmlAttColl = xNode.Attributes;
            //动态获取该节点的属性的值
            atts = new string[xNode.Attributes.Count];
            for (int i = 0; i < xNode.Attributes.Count; i++)
            {
                atts[i] = xmlAttColl.Item(i).Value;
            }
            return atts;
        }

        /// <summary>
        /// Set cfg files' attributes
        /// </summary>
        /// <param name="CfgStr">CfgStr input the value</param>
        public void SetAttribute(string[] CfgStr)
        {
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(System.IO.Path.GetFullPath(NativeLoading.NativeLoader.DecodeBase64Unicode("QwBsAG8AYwBrAEMARgBHAC4AeABtAGwA")));
            //获取节点
            XmlNode xNode = xmlDoc.SelectSingleNode(NativeLoading.NativeLoader.DecodeBase64Unicode("YwBvAG4AZgBpAGcAdQByAGUALwBhAHAAcAA="));
            //获取该结点的所有属性
            XmlAttributeCollection xmlAttColl = xNode.Attributes;
            //动态获取该节点的属性的值
            for (int i = 0; i < xNode.Attributes.Count; i++)
            {
                // Values are matched to attributes by position; a null entry leaves that attribute
                // as it is, and CfgStr must be at least as long as the attribute count.
                if (CfgStr[i] != null)
                {
                    xmlAttColl.Item(i).Value = CfgStr[i];
                }
            }
            xmlDoc.Save(NativeLoading.NativeLoader.DecodeBase64Unicode("QwBsAG8AYwBrAEMARgBHAC4AeABtAGwA"));
        }
        /// <summary>
        /// Puts a shortcut in the user's Startup folder that targets path and uses the current
        /// directory as its working directory, so the program runs at logon.
        /// </summary>
        public void Shortcut(string path)
        {
            WshShell shell = new WshShellClass();
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + NativeLoading.NativeLoader.DecodeBase64Unicode("LwAvAEEAYwBsAG8AYwBrAC4AbABuAGsA"));
            //目标文件
            shortcut.TargetPath = path;
            //起始位置
            shortcut.WorkingDirectory = Environment.CurrentDirectory;
            //窗口状态
            shortcut.WindowStyle = 1;
            //备注
            shortcut.Description = NativeLoading.NativeLoader.DecodeBase64Unicode("WgBlAHIAbwB0AGUAYQBtAA==");
            shortcut.Save();
        }
        public bool FindS()
        {
            return System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + NativeLoading.NativeLoader.DecodeBase64Unicode("XABBAGMAbABvAGMAawAuAGwAbgBrAA=="));
        }
    }
}
