/*
 * Wraps one connection to an ICPDAS OPC DA server. Connect creates the server object when needed
 * and connects by a fixed server name. SetGroup builds synchronous groups, GroupIO_AddTags
 * attaches tag names to them and GroupIO_Read reads one tag from a group. Every group is kept in a
 * list so that Disconnect and Dispose can dispose it. GetOPCTagsName walks the server's browse
 * tree, with traceNodes recursing into branches, and fills two index-aligned lists of tag names
 * and data types. Connect must run before SetGroup or GetOPCTagsName can reach a server.
 */
#region ○ 사용된 NameSpace 목록 ○

using System;
using System.Text;
using System.Diagnostics;

using System.Windows.Forms;
using System.Collections.Generic;

using System.Data;

using System.Runtime.InteropServices;

using ICPDAS.OPC.NET;
using ICPDAS.OPCDA;
#endregion

namespace LORBEREX.Actions
{
    public class OPCClient
    {
        private string serverName;
        private ICPDAS_OPCServer opcSvr;
        private ICPDAS.OPCDA.SERVERSTATUS state;
        private ServerTreeBrowser TagTree;

        private List<string> tagNameLists;
        private List<string> dataTypeLists;

        /// <summary>
        /// Holds every group SetGroup creates, so Disconnect and Dispose can dispose them before
        /// the server is released.
        /// </summary>
        private List<GroupIO_Synchronous> GroupIOCollector; // OPCGroup을 모아 둠.

        public OPCClient()
        {
            opcSvr = null;
            // Server name passed to opcSvr.Connect on every connection attempt.
            serverName = "NAPOPC.Svr.1"; // ICPDAS-OPC. Server 타입

            tagNameLists = new List<string>();
            dataTypeLists = new List<string>();
            GroupIOCollector = new List<GroupIO_Synchronous>();
        }

        /// <summary>
        /// Disposes the groups, disconnects only while the server reports a running state, then
        /// drops the server; any exception is swallowed so shutdown still continues.
        /// </summary>
        public void Dispose()
        {
            //자원 회수
            try 
            {
                if(opcSvr != null)
                {                    
                    foreach (GroupIO_Synchronous group in GroupIOCollector)
                        group.Dispose();
                    
                    opcSvr.GetServerStatus(out state);
                    if (opcSvr != null && state.eServerState == OPCSERVERSTATE.OPC_STATUS_RUNNING)
                    {
                        opcSvr.Disconnect();
                    }
                    opcSvr = null;
                }
            }
            catch 
            {
            }
        }

        public List<string> TagNameLists
        {
            get { return tagNameLists; }
        }

        public List<string> DataTypeLists
        {
            get { return dataTypeLists; }
        }

        // opcClient 접속 
        public int Connect()
        {
            // Stays -1 if construction or Connect throws; otherwise it is Connect's own result,
            // and Process_Start treats any negative value as a failed connection.
            int result = -1;
            try
            {
                if (opcSvr == null)
                {
                    opcSvr = new ICPDAS_OPCServer();
                }
                result = opcSvr.Connect(serverName);

                //서버와 연결이 완료되면 서버 스테이트를 읽는다.
                opcSvr.GetServerStatus(out state);
                
                // Cleared so that a browse tree from an earlier connection is not reused;
                // GetOPCTagsName builds a new one.
                TagTree = null;                
            }
            catch (Exception e)
            {
                string Title = PluginCore.Localization.TextHelper.GetString("Info.ConnFailed");
                MessageBox.Show(e.Message + "\n[\n" + e.StackTrace + "\n]", Title);
            }
            return result;
        }

        // opcClient 접속 끊기
        public void Disconnect()
        {
            try
            {
                if (opcSvr != null)
                {
                    foreach (GroupIO_Synchronous group in GroupIOCollector)
                        group.Dispose();

                    opcSvr.Disconnect();
                }
                // Set to null even when there was no server, so SetGroup returns null until
                // Connect runs again.
                opcSvr = null;
                TagTree = null;
            }
            catch (Exception e)
            {
                string message = PluginCore.Localization.TextHelper.GetString("Title.FailedCloseConn");
                MessageBox.Show(e.Message + "\n[\n" + e.StackTrace + "\n]", message);
            }
        }

        // GetOPCTreeTagName() Using Method
        public void traceNodes(TreeNode node)
        {
            // Leaves, where TagorBranch is true, are recorded as tags and branches are searched
            // recursively; each tag adds exactly one name and one type, so the two lists keep the
            // same indexes.
            if (node == null) return;

            foreach (TreeNode item in node.Nodes)
            {
                if (TagTree.TagorBranch(item))
                {
                    String tagName = TagTree.TagName(item);
                    TagNameLists.Add(tagName);

                    ICPDAS_OPCTagProperty[] opcTagProperty;
                    opcSvr.QueryAvailableProperties(tagName, out opcTagProperty);
                    // The type comes from the second returned property, cast to VarEnum and turned
                    // into its name, for example "VT_BOOL", which OPCActions compares against.
                    DataTypeLists.Add(((VarEnum)opcTagProperty[1].DataType).ToString());
                }
                else
                {
                    traceNodes(item);
                }
            }            
        }

        public void GetOPCTagsName()
        {
            try
            {
                //OPC Tag List의 Tree를 계산한다.
                TagTree = new ServerTreeBrowser(opcSvr);
                TagTree.CreateTreeNode();

                //루트에 있는 노드들을 돌면서 실제 Tag를 찾아낸다. 
                TreeNode[] root = TagTree.Root();
                // Both lists are cleared before the root check, so a server with no tags leaves
                // them empty.
                TagNameLists.Clear();
                DataTypeLists.Clear();

                if (root == null)
                {
                    String message = PluginCore.Localization.TextHelper.GetString("Info.NoTagFound");
                    String title = PluginCore.Localization.TextHelper.GetString("Title.WarningDialog");
                    MessageBox.Show(message, title);
                    return;
                }

                foreach (TreeNode item in root)
                {
                    //슬래시가 없는 Branch
                    if (TagTree.TagorBranch(item))
                    {
                        String tagName = TagTree.TagName(item);
                        TagNameLists.Add(tagName);

                        ICPDAS_OPCTagProperty[] opcTagProperty;
                        opcSvr.QueryAvailableProperties(tagName, out opcTagProperty);
                        DataTypeLists.Add(((VarEnum)opcTagProperty[1].DataType).ToString());
                    }
                    else
                    {
                        traceNodes(item);
                    }
                } 
            }
            catch (Exception e)
            {
                string message = PluginCore.Localization.TextHelper.GetString("Title.FailedGetTagName");
                MessageBox.Show(e.Message + "\n[\n" + e.StackTrace + "\n]", message);
            }
        }


        // STEP1 : startLogging-> group 설정 & save information on TagLogger.dbc- define GroupView & Channel Structure
        public GroupIO_Synchronous SetGroup(int updateRate)
        {
            // Without a connection no group is made; GroupIO_AddTags then receives null and
            // returns false.
            if (opcSvr == null) return null;

            GroupIO_Synchronous gIO = new GroupIO_Synchronous(opcSvr, updateRate);
            //opcGroup/opcGroupTag의 수집기 Collection에 담아둔다. --> 자원 회수 잊지 말자~~~~
            if (gIO != null)
                GroupIOCollector.Add(gIO);

            return gIO;
        }

        // STEP1-2: startLogging-> group 설정 & save information on TagLogger.dbc- define GroupView & Channel Structure
        public bool GroupIO_AddTags(GroupIO_Synchronous groupIO, List<string> TagNameList)
        {
            if (groupIO == null)
                return false;

            foreach (string tagName in TagNameList)
            {
                // A name already in the group is not added again, so duplicates in the list give
                // one tag; the lookup that follows detects a failed add.
                if (groupIO.Tag(tagName) == null)
                    groupIO.AddTag(tagName);

                TagDef tag = groupIO.Tag(tagName);

                // 태그를 추가하지 못한 경우 경고를 출력함.
                if (tag == null)
                {
                    String message;
                    message = PluginCore.Localization.TextHelper.GetString("Info.FailedAddTags");
                    Globals.MainForm.OutputMsgList.AddWarning(message + " ==> " + tagName);                    
                }
            }
            // Returns true even when some tags could not be added; those failures only produce
            // warnings.
            return true;
        }        

        // STEP2 : 읽기 쓰레드 연산 수행이 일어 난다.
        // STEP2-1: OPC Interface -> OPC Server - tag List 대한 Read Request
        // STEP2-2: OPC Interface <- OPC Server - tag에 대한 Value Read
        public int GroupIO_Read(GroupIO_Synchronous groupIO, string tagName, out ICPDAS_OPCTagState Rslt)
        {
            // A group without an underlying OPC group yields E_FAIL both as the result and in
            // Rslt.Error, so the reader's HRESULTS.Succeeded check rejects it.
            if (groupIO.OPCGroup == null)
            {
                Rslt = new ICPDAS_OPCTagState();
                Rslt.Error = unchecked((int)0x80004005); // E_FAIL
                return unchecked((int)0x80004005); // E_FAIL
            }

            // Reads the server's cached value, which the server refreshes at the group's update
            // rate, instead of asking the device directly.
            OPCDATASOURCE dataSource = OPCDATASOURCE.OPC_DS_CACHE;
            TagDef tag = groupIO.Tag(tagName);
            return groupIO.Read(dataSource, tag, out Rslt);
        }
    }
}
