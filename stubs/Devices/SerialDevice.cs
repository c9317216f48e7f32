// Stand-in of a serial device: reads one request a line from its port and writes the answer
// that Answer gives, a line.
using System;
using System.IO.Ports;
using System.Threading;

namespace Devices
{
    public abstract class SerialDevice : IDisposable
    {
        private readonly SerialPort port;
        private readonly Thread reader;
        private volatile bool running = true;

        protected SerialDevice(string portName, int baudRate, string newLine)
        {
            port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One) { NewLine = newLine, ReadTimeout = 200 };
            port.Open();
            reader = new Thread(Serve) { IsBackground = true };
            reader.Start();
        }

        protected abstract string Answer(string request);

        private void Serve()
        {
            while (running)
            {
                string request;
                try
                {
                    request = port.ReadLine().Trim();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception) when (!running)
                {
                    return;
                }
                if (request.Length > 0)
                    port.WriteLine(Answer(request));
            }
        }

        public virtual void Dispose()
        {
            running = false;
            reader.Join(1000);
            port.Close();
        }
    }
}
