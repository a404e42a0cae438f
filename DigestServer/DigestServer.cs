using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Ralrilor.MorphologyLoader;

namespace Ralrilor.Digest
{
	/// <summary>
	/// The digest server: takes one request frame per TCP connection, answers it with one frame
	/// and closes. Each AnnotateStart becomes a session run by the task dispatcher.
	/// </summary>
	public class DigestServer
	{
		public const string Name = "RalriLor Digest Server";
		public const string Copyright = "RalriLor Technologies";
		public const string ProtocolVersion = "1.0";
		public const string BusyMessage = "The server is busy: too many texts are being processed. Try again later.";

		private readonly ServerSettings _settings;
		private readonly Dictionary<string, DigestSession> _sessions = new Dictionary<string, DigestSession>();
		private TaskDispatcher _dispatcher;
		private TcpListener _listener;

		public DigestServer(ServerSettings settings)
		{
			_settings = settings;
		}

		/// <summary>
		/// The port it listens on (the actual one when the settings ask for port 0).
		/// </summary>
		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			LogStream.LogDetailization = _settings.LogDetailization;
			InitConverters();
			_dispatcher = new TaskDispatcher(_settings.MaxActiveTaskCount, _settings.MaxAnticipantTaskCount);
			_dispatcher.Start();
			_listener = new TcpListener(IPAddress.Parse(_settings.ListenAddress), _settings.Port);
			_listener.Start();
			Thread thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
			LogStream.AddString(MessageCategory.Action, "The digest server listens on " + _listener.LocalEndpoint);
		}

		public void Stop()
		{
			_listener.Stop();
			_dispatcher.Stop();
		}

		/// <summary>
		/// PDF and OCR settings of the converters, from their settings file; the shipped default is copied there first.
		/// </summary>
		private static void InitConverters()
		{
			string exeDirectory = AppDomain.CurrentDomain.BaseDirectory;
			if (!File.Exists(TextConverterSettings.OptionsFilePath))
				File.Copy(Path.Combine(exeDirectory, "Converters.settings"), TextConverterSettings.OptionsFilePath);
			Converters.InitPDFSettings((TextConverterSettings)BaseSerializator.LoadFromFile(TextConverterSettings.OptionsFilePath, typeof(TextConverterSettings)));
			// The converter looks for XPDF beside the entry assembly, which a test host does not have.
			XPDFConverter.SetExeDir(exeDirectory);
			// Work files older than AutoDeletingTime leave the PDF and (when it is on) OCR hot folders.
			foreach (PDFConverter converter in new PDFConverter[] { new XPDFConverter(Converters.WaitingForStartTime, Converters.AutoDeletingTime), OCRPDFConverter.CreateOcrPdfConverter() })
				if (converter != null)
					new Thread(converter.MonitorOldFiles) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Serves each connection on a thread of the pool until Stop() closes the listener.
		/// </summary>
		private void Listen()
		{
			try
			{
				while (true)
					ThreadPool.QueueUserWorkItem(Serve, _listener.AcceptTcpClient());
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void Serve(object state)
		{
			using (TcpClient client = (TcpClient)state)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					byte[] request = ReadFrame(stream);
					LogStream.AddStringAsRecieved(MessageCategory.Action, "Request from " + client.Client.RemoteEndPoint, request);
					byte[] answer = Answer(request);
					LogStream.AddStringAsSend(MessageCategory.Action, "Answer to " + client.Client.RemoteEndPoint, answer);
					stream.Write(answer, 0, answer.Length);
				}
				catch (Exception e)
				{
					LogStream.AddString(MessageCategory.Exception, e.ToString());
				}
			}
		}

		/// <summary>
		/// One frame, read by its length in its first bytes: the client does not close its side after sending.
		/// </summary>
		private static byte[] ReadFrame(Stream stream)
		{
			byte[] head = new byte[DigestTransportProtocol.CountBytesToDetectSize];
			ReadFully(stream, head, 0);
			ulong size = DigestTransportProtocol.GetStreamSize(head);
			if (size < (ulong)head.Length || size > int.MaxValue)
				throw new InvalidDataException("The request size is out of range.");
			byte[] frame = new byte[size];
			head.CopyTo(frame, 0);
			ReadFully(stream, frame, head.Length);
			return frame;
		}

		private static void ReadFully(Stream stream, byte[] buffer, int offset)
		{
			while (offset < buffer.Length)
			{
				int count = stream.Read(buffer, offset, buffer.Length - offset);
				if (count == 0)
					throw new EndOfStreamException("The connection is closed by the client.");
				offset += count;
			}
		}

		/// <summary>
		/// The answer frame to a request frame; whatever fails comes back as an error of the answer.
		/// </summary>
		private byte[] Answer(byte[] request)
		{
			DigestResponse response;
			try
			{
				DigestTransportProtocol frame = new DigestTransportProtocol(request);
				response = Answer(new DigestQuery(frame.GetQuerySegment().QueryAsBinary), frame.TextSegments);
			}
			catch (Exception e)
			{
				LogStream.AddString(MessageCategory.Exception, e.ToString());
				response = new DigestResponse(DigestResponseType.Error);
				response.Errors.Add(new LogMessage(LogMessage.MessageType.Error, e.Message));
			}
			return new DigestTransportProtocol(QuerySegment.CreateAutentificationSegment(null),
				new QuerySegment(SegmentType.XmlSegment, response.ToArray())).AsByteArray();
		}

		private DigestResponse Answer(DigestQuery query, List<TextSegment> sources)
		{
			switch (query.QueryType)
			{
				case DigestQueryType.GetGlobalParamQuery:
					return GetGlobalParam(new GlobalParamQuery(query.QueryParams).Params);
				case DigestQueryType.AnnotateStartQuery:
					return StartSession(new TextProcessParams(query.QueryParams), sources);
				case DigestQueryType.GetProgressQuery:
					return GetProgress(new ProgressQuery(query.QueryParams).SessionID);
				default:
					return Terminate(new TerminateQuery(query.QueryParams).SessionID);
			}
		}

		private DigestResponse GetGlobalParam(GlobalParam.Params requiredParams)
		{
			GlobalParam param = new GlobalParam();
			param.Version = new GlobalParam.ServerVersion();
			param.Version.Name = Name;
			param.Version.Copyright = Copyright;
			param.Version.MinVersion = ProtocolVersion;
			param.Version.MaxVersion = ProtocolVersion;
			param.Languages = new List<System.Globalization.CultureInfo>();
			for (int i = 0; i < MorphoLoader.Instance.Count; i++)
				param.Languages.Add(MorphoLoader.Instance[i].Language);
			param.MaxQuerySize = _settings.MaxQuerySize;
			DigestResponse response = new DigestResponse(DigestResponseType.GlobalParamInfo);
			param.FillXmlElement(response.ResponseParams, requiredParams);
			return response;
		}

		private DigestResponse StartSession(TextProcessParams queryParams, List<TextSegment> sources)
		{
			DigestSession session = new DigestSession(queryParams, sources);
			if (!_dispatcher.TryAddTask(session))
			{
				DigestResponse refused = new DigestResponse(DigestResponseType.Error);
				refused.Errors.Add(new LogMessage(LogMessage.MessageType.Error, BusyMessage));
				return refused;
			}
			lock (_sessions)
				_sessions.Add(session.ID, session);
			DigestResponse response = new DigestResponse(DigestResponseType.ProcessingStarted);
			new ProcessingStartedResponse(session.ID).FillXmlElement(response.ResponseParams);
			return response;
		}

		/// <summary>
		/// The progress while the session runs, then its result. The client takes any other type than
		/// ProgressInfo as the final result, so an unknown session gets an empty one.
		/// </summary>
		private DigestResponse GetProgress(string sessionID)
		{
			DigestSession session;
			lock (_sessions)
				_sessions.TryGetValue(sessionID, out session);
			if (session == null)
			{
				DigestResponse none = new DigestResponse(DigestResponseType.Error);
				new ProcessingFinishedResponse(new List<string>(), new TextProcessParams(), new List<Document>()).FillXmlElement(none.ResponseParams);
				// An empty id: the session was refused at its start, which said why.
				if (sessionID != "")
					none.Errors.Add(new LogMessage(LogMessage.MessageType.Error, "The server has no session " + sessionID + "."));
				return none;
			}
			if (!session.IsFinished())
			{
				DigestResponse progress = new DigestResponse(DigestResponseType.ProgressInfo);
				new ProgressResponse(session.Done, session.Stage).FillXmlElement(progress.ResponseParams);
				return progress;
			}
			DigestResponse response = new DigestResponse(DigestResponseType.ProcessingFinished);
			session.Result.FillXmlElement(response.ResponseParams);
			response.Errors.AddRange(session.Errors);
			return response;
		}

		private DigestResponse Terminate(string sessionID)
		{
			DigestSession session;
			lock (_sessions)
			{
				if (_sessions.TryGetValue(sessionID, out session))
					_sessions.Remove(sessionID);
			}
			if (session != null)
				session.Stop();
			return new DigestResponse(DigestResponseType.Terminated);
		}
	}
}
