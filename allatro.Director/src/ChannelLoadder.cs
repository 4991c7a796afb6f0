/*
 * Builds channel and viewer objects from config\channels.xml under the application base directory.
 * Each entry names an assembly and a class, and the object is created by reflection with the
 * entry's attributes copied onto it. Channel entries may list viewer names, which are registered
 * with null placeholders for a later step to fill with real viewer objects. The config file is
 * read again on every call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.IO;

using g2.Definitions;
using allatro.Common;

using ChannelWeb;
using ViewerStandaloneApp;
using ChannelHyperlink;

namespace allatro.Director
{
    public class ChannelLoadder
    {
        public ChannelLoadder()
        { 
            //Force refence others dll, we will get type from that dll.
            new ChannelWeb.ChannelWeb();
            new ChannelHyperlink.ChannelHyperlink();
            new ViewerStandaloneApp.ViewerStandaloneApp();
        }

        /// <summary>
        /// Every child element of the named node must carry name, displayName, type, index, visible,
        /// changeType and record attributes. If one is missing, or the node itself is missing,
        /// loading stops with an exception.
        /// </summary>
        private List<T> LoadAllPerformers<T>(string nodeName)
        {
            List<T> list = new List<T>();

            string configFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "config\\channels.xml");

            XmlDocument doc = new XmlDocument();
            doc.Load(configFile);

            XmlNode node = doc.SelectSingleNode(string.Format("/allatro.config/{0}", nodeName));

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode n = node.ChildNodes[i];
                // Comments among the entries are skipped.
                if (n.NodeType != XmlNodeType.Element) continue;

                string name = n.Attributes["name"].Value;
                string displayName = n.Attributes["displayName"].Value;
                string typeName = n.Attributes["type"].Value;
                string index = n.Attributes["index"].Value;
                string visible = n.Attributes["visible"].Value;
                string changeType = n.Attributes["changeType"].Value;
                string record = n.Attributes["record"].Value;

                // The type attribute serves both as the assembly name and as the namespace: type
                // ChannelWeb with name ChannelWeb creates ChannelWeb.ChannelWeb. An instance that
                // CreateInstance cannot find comes back null, matches neither branch below and is
                // left out of the list.
                Assembly assembly = Assembly.Load(typeName);
                T performer = (T)assembly.CreateInstance(typeName + "." + name);

                if (performer is IViewer)
                {
                    IViewer viewer = performer as IViewer;
                    viewer.Name = name;
                    viewer.DisplayName = displayName;
                    // index must parse as an int and visible and record as bool, or parsing
                    // throws; changeType must be text that CommHandler.StrToEnum turns into a
                    // ViewerChangeType.
                    viewer.ShowIndex = int.Parse(index);
                    viewer.Visible = bool.Parse(visible);
                    viewer.NeedRecord = bool.Parse(record);

                    viewer.ChangeType = CommHandler.StrToEnum<ViewerChangeType>(changeType);
                    list.Add(performer);
                }

                if (performer is IChannel)
                {
                    IChannel channel = performer as IChannel;
                    channel.Name = name;
                    channel.DisplayName = displayName;
                    channel.ShowIndex = int.Parse(index);
                    channel.Visible = bool.Parse(visible);
                    channel.NeedRecord = bool.Parse(record);

                    XmlNode viewNodes = n.SelectSingleNode("viewers");
                    if (viewNodes != null)
                    {
                        // A viewers element must carry defaultShow. Each element child adds one
                        // name, registered with a null viewer that Director.Initialize later
                        // replaces by looking the name up among the loaded viewers.
                        channel.DefaultShowViewer = viewNodes.Attributes["defaultShow"].Value;

                        foreach (XmlNode viewNode in viewNodes.ChildNodes)
                        {
                            if (viewNode.NodeType != XmlNodeType.Element) continue;
                            channel.AddViewer(viewNode.Attributes["name"].Value, null);
                        }

                    }

                    list.Add(performer);
                }
            }

            return list;
        }

        internal List<IChannel> GetAllChannels()
        {
            // Channels and viewers come from separate reads of the same file, each selecting its
            // own child node of allatro.config.
            return LoadAllPerformers<IChannel>("channels");
        }

        internal List<IViewer> GetAllViewers()
        {
            return LoadAllPerformers<IViewer>("viewers");
        }

    }
}
