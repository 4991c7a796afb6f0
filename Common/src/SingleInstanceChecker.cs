/*
 * Makes one process the first instance for a given name and lets later processes pass strings to
 * it. A named mutex decides which role a process takes. The first instance opens an IPC server
 * channel on the name and publishes an IpcObject that calls the given handler. Later instances
 * register a client channel and get a proxy to that object, so SendMessageToFirstInstance runs the
 * handler inside the first process. Dispose releases the mutex and unregisters the channel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Runtime.Remoting;
using System.Security.Principal;

namespace Common
{
    public class SingleInstanceChecker : IDisposable
    {
        private Mutex _instanceMutex;
        private IChannel _ipcChannel;
        private IpcObject _ipcObject;
        /// <summary>
        /// True when this process created the named mutex; on Mono it can also be cleared when the
        /// IPC port is already served.
        /// </summary>
        public bool IsFirstInstance;

        public SingleInstanceChecker(string name, InstanceMessageHandler messageHandler)
        {
            try
            {
                // The mutex is requested as initially owned, so the first instance holds it until
                // Dispose closes it.
                _instanceMutex = new Mutex(true, name, out IsFirstInstance);

                const string uri = "SingleInstanceChecker";
                // The address later instances connect to: the IPC port is the instance name,
                // followed by the fixed object URI.
                string path = string.Format("ipc://{0}/{1}", name, uri);

                if (IsFirstInstance)
                {
                    // Create new ipc channel, reachable only by the current user's processes
                    var channelProperties = new Dictionary<string, object>();
                    channelProperties["portName"] = name;
                    // Only processes running as the same Windows account may connect to the
                    // channel.
                    channelProperties["authorizedGroup"] = GetCurrentUserAccountName();
                    try { _ipcChannel = new IpcServerChannel(channelProperties, null); }
                    // Mono's named mutex is seen by its own process alone: there a port that another
                    // process already serves tells that this is not the first instance.
                    catch (Exception) when (Type.GetType("Mono.Runtime") != null) { IsFirstInstance = false; }
                }
                if (IsFirstInstance)
                {
                    ChannelServices.RegisterChannel(_ipcChannel, false);

                    // Create and expose global IpcObject instance

                    _ipcObject = new IpcObject(new InstanceMessageHandler(messageHandler));
                    // The object is published under the fixed URI so that client proxies can reach
                    // it at the path above.
                    RemotingServices.Marshal(_ipcObject, uri);


                }
                else
                {
                    _ipcChannel = new IpcClientChannel();
                    ChannelServices.RegisterChannel(_ipcChannel, false);
                    // Activator.GetObject only builds a proxy; no connection is made until the
                    // first call.
                    _ipcObject = Activator.GetObject(typeof(IpcObject), path) as IpcObject;
                }
            }
            catch (Exception ex)
            {
                // Any setup failure, including a server channel that cannot open outside Mono, is
                // rethrown as NotSupportedException with the original as its inner exception.
                throw new NotSupportedException(ex.Message, ex);
            }
        }

        public void SendMessageToFirstInstance(string message)
        {
            // In a later instance this is a remote call that runs the handler in the first
            // process; in the first instance it calls the handler directly.
            _ipcObject.HandleInstanceMessage(message);
        }

        private static string GetCurrentUserAccountName()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return identity.Name;
            }
        }

        /// <summary>
        /// The published IpcObject is not unmarshaled here; unregistering the channel stops it from
        /// being reached.
        /// </summary>
        public void Dispose()
        {
            if (_instanceMutex != null)
            {
                _instanceMutex.Close();
                _instanceMutex = null;
            }

            if (_ipcChannel != null)
            {
                ChannelServices.UnregisterChannel(_ipcChannel);
                _ipcChannel = null;
            }
        }
    }

    /// <summary>
    /// Remotely callable object that forwards each message to the handler given to its constructor.
    /// </summary>
    public class IpcObject : MarshalByRefObject
    {
        private InstanceMessageHandler _handler;

        /// <summary>
        /// Adds and removes handlers without a lock: each retries its CompareExchange until no
        /// other thread changed _handler in between.
        /// </summary>
        private event InstanceMessageHandler MessageHandler
        {
            add
            {
                InstanceMessageHandler p1, p2;
                var current = _handler;
                do
                {
                    p1 = current;
                    p2 = (InstanceMessageHandler)Delegate.Combine(p1, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _handler, p2, p1);
                } while ((object)current != (object)p1);

            }
            remove
            {
                InstanceMessageHandler p1, p2;
                var current = _handler;
                do
                {
                    p1 = current;
                    p2 = (InstanceMessageHandler)Delegate.Remove(p1, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _handler, p2, p1);
                } while ((object)current != (object)p1);
            }
        }

        public IpcObject(InstanceMessageHandler handler)
        {
            MessageHandler += handler;
        }

        public void HandleInstanceMessage(string message)
        {
            // With no handler attached, _handler is null and the call throws.
            _handler(message);
        }

        public override object InitializeLifetimeService()
        {
            // Returning null gives the object an unlimited lease, so the published object and
            // client proxies do not expire while idle.
            return null;
        }
    }
}
