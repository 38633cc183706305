/*
 * Lazily creates one persistent GameObject carrying NetManager. Every frame it calls Update on
 * each SocketProxy registered through Add, in the order they were added, until Remove takes it
 * out.
 */
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;

using DG.Tweening;
using UnityEngine;


using Core.Util;

namespace Core.Framework
{
    public class NetManager : MonoBehaviour
    {
        private static NetManager _inst;
        private List<SocketProxy> list = new List<SocketProxy>();

        /// <summary>
        /// The first call creates the object and marks it DontDestroyOnLoad so it survives scene
        /// changes.
        /// </summary>
        public static NetManager GetInstance()
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("_NetManager");
                _inst = go.AddComponent<NetManager>();
                DontDestroyOnLoad(_inst);
            }

            return _inst;
        }

        public void Add(SocketProxy socket)
        {
            list.Add(socket);
        }

        public void Remove(SocketProxy socket)
        {
            list.Remove(socket);
        }
        void Update()
        {
            for (int i = 0; i < list.Count; ++i)
            {
                SocketProxy socket = list[i];

                socket.Update();
            }
        }
    }
}
