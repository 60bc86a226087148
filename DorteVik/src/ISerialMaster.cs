using System.IO.Ports;
using ZalroRio;

namespace DorteVik
{
	public interface ISerialMaster
	{
		int Retries { get; set; }

		int ReadTimeout { get; set; }

		int WriteTimeout { get; set; }

		void ReadParameter(IParameterNode node, int inverterId);
		void WriteParameter(IParameterNode node, int inverterId);

        string LogReadParameter(IParameterNode node, int inverterId);
        string LogWriteParameter(IParameterNode node, int inverterId);
        string LogDataParameter(IParameterNode node);
	}
}
