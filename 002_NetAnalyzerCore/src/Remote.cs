/*
 * Two static helpers for remote access. RemoteDevManager lists the capture interfaces of an rpcap
 * host through SharpPcap and stages them in tempPcapList. LinuxSSH keeps one shared SSH.NET
 * connection. Both catch failures, log them through LogWriter and report them through their return
 * value.
 */
using System;
using System.Collections.Generic;
using System.Net;
using NetAnalyzer.Log;
using NetAnalyzer.Unitls;
using Renci.SshNet;
using SharpPcap;
using SharpPcap.LibPcap;

namespace NetAnalyzer.Core
{
    public class RemoteDeviceItem
    {
        public IPAddress IPAddress { get; set; }
        public int Port { get; set; }
        //LibPcapLiveDevice（PcapDevice）
        public ICaptureDevice Device { get; set; }
    }

    /// <summary>
    /// rpcap远程抓包设备（需要libpcap/WinPcap支持远程抓包）
    /// </summary>
    public static class RemoteDevManager
    {
        //已确认的设备（加入设备列表）
        public static List<RemoteDeviceItem> RemotePcapList = new List<RemoteDeviceItem>();
        //本次添加、尚未确认的设备
        public static List<RemoteDeviceItem> tempPcapList = new List<RemoteDeviceItem>();

        /// <summary>
        /// 读取远程主机的设备加入tempPcapList，返回设备个数，失败返回-1
        /// </summary>
        public static int GetRemoteDevice(IPAddress ip, int port, string user, string pwd)
        {
            try
            {
                // An empty user name connects without authentication.
                var auth = string.IsNullOrEmpty(user) ? null : new RemoteAuthentication(AuthenticationTypes.Password, user, pwd);
                var list = PcapInterface.GetAllPcapInterfaces(new IPEndPoint(ip, port), auth);
                // Devices are appended; tempPcapList is not cleared here, so repeated calls add
                // up.
                foreach (PcapInterface i in list)
                    tempPcapList.Add(new RemoteDeviceItem { IPAddress = ip, Port = port, Device = new LibPcapLiveDevice(i) });
                return list.Count;
            }
            catch (Exception e)
            {
                LogWriter.W("获取远程设备失败：" + ip + ":" + port + " " + e.Message);
                return -1;
            }
        }
    }

    /// <summary>
    /// Linux主机SSH登录
    /// </summary>
    public static class LinuxSSH
    {
        /// <summary>
        /// The single shared connection: Login replaces it, and Logout disposes it and sets it to
        /// null.
        /// </summary>
        static SshClient client;

        public static bool Login(SSHRemoteData data)
        {
            // Any earlier connection is closed first, so at most one is held at a time.
            Logout();
            try
            {
                client = new SshClient(data.Host, data.Port, data.User, data.Password);
                // Connecting waits at most 10 seconds before failing into the catch.
                client.ConnectionInfo.Timeout = TimeSpan.FromSeconds(10);
                client.Connect();
                return client.IsConnected;
            }
            catch (Exception e)
            {
                LogWriter.W("SSH登录失败：" + data.Host + ":" + data.Port + " " + e.Message);
                // A client that failed to connect is disposed so no half-open connection remains.
                Logout();
                return false;
            }
        }

        public static void Logout()
        {
            client?.Dispose();
            client = null;
        }
    }
}
