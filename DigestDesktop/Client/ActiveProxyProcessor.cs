/*
 * Runs one text-processing job on a remote server as a small state machine, and fetches global
 * parameters with a single request. ProcessText builds a fresh result, then calls Activate on the
 * current state until a state sets the next one to null. The start state uploads the text and
 * stores the session ID, the progress state polls and raises ProcessingProgress, and the
 * termination state tells the server to end the session. The states share the processor's private
 * fields, such as the session ID, the final response text and the termination flag, through their
 * Processor reference. AbortCurrentProcessing only sets that flag, which the states read at their
 * next transition.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Ralrilor.Digest.Client
{
	public class ActiveProxyProcessor : IDigestProcessor
	{
		Autentification _autentification;
		/// <summary>
		/// Minimum gap between two progress polls. It defaults to one second, and the
		/// three-argument constructor overrides it.
		/// </summary>
		TimeSpan _delayProgressQuery = new TimeSpan(0, 0, 1);
		/// <summary>
		/// Time of the last progress poll. It starts at construction, so the first poll waits only
		/// if less than _delayProgressQuery has passed since the processor was created.
		/// </summary>
		DateTime _lastActiveProgressTime = DateTime.Now;
		ITransport _transport;
		ClientTryingSettings tryingSettings = new ClientTryingSettings();
		/// <summary>
		/// Current state of the loop in ProcessText; null ends the loop.
		/// </summary>
		BaseActiveClientState _state;
		TextProcessParams _textProcessParams;
		List<TextSegment> _textSegments;
		TextProcessingResult _resultingDigest;
		/// <summary>
		/// Final server response as XML text. ProgressState sets it when the server stops reporting
		/// progress, and FillDigest parses it.
		/// </summary>
		string _resultResponse;
		/// <summary>
		/// Session ID returned by the start request and sent with every progress and terminate
		/// request.
		/// </summary>
		string _sessionID;
		/// <summary>
		/// Set by AbortCurrentProcessing, possibly from another thread. ChangeState reads it to
		/// divert the loop to TerminationState.
		/// </summary>
		bool _terminationRequired;

		/// <summary>
		/// Sends one authenticated GetGlobalParamQuery over a clone of the transport, not the
		/// instance the states use, and builds a GlobalParam from the response parameters. Unlike
		/// the states, it does not copy response errors or warnings into the result.
		/// </summary>
		public GlobalParam GetGlobalParam(GlobalParam.Params requiredParams)
		{
			ITransport transportClone = (ITransport)_transport.Clone();

			DigestQuery globalParamQuery = new DigestQuery(DigestQueryType.GetGlobalParamQuery);
			GlobalParamQuery globalParamQueryParams = new GlobalParamQuery(requiredParams);
			globalParamQueryParams.FillXmlElement(globalParamQuery.QueryParams);
			QuerySegment querySegment = new QuerySegment(SegmentType.XmlSegment, globalParamQuery.ToArray());
			QuerySegment autentificationSegment = QuerySegment.CreateAutentificationSegment(_autentification);

			DigestTransportProtocol request = new DigestTransportProtocol(autentificationSegment, querySegment);
			// The interactor gets its retry count from CountTryingTransfer.
			ClientServerInteractor _interactor = new ClientServerInteractor(transportClone, this.CountTryingTransfer);
			byte[] responseByte = _interactor.GetResponse(request.AsByteArray());

			request = new DigestTransportProtocol(responseByte);
			querySegment = request.GetQuerySegment();
			DigestResponse response = new DigestResponse(querySegment.QueryAsBinary);

			return new GlobalParam(response.ResponseParams);
		}
		/// <summary>
		/// Both lists belong to the result that ProcessText creates, so they exist only once
		/// ProcessText has started, and each new run replaces them.
		/// </summary>
		public List<LogMessage> Errors { get { return _resultingDigest.Errors; } }
		public List<LogMessage> Warnings { get { return _resultingDigest.Warnings; } }

		public Autentification Autentification
		{
			get { return _autentification; }
			set { _autentification = value; }
		}

		public int CountTryingTransfer
		{
			get { return tryingSettings.CountTryingTransfer; }
			set { tryingSettings.CountTryingTransfer = value; }
		}

		protected virtual void OnProcessingProgress(DigestProgressArgs args)
		{
			if (ProcessingProgress != null)
				ProcessingProgress(this, args);
		}

		public ActiveProxyProcessor(ITransport transport, TimeSpan delayProgressQuery, Autentification autentification)
		{
			_transport = transport;
			_delayProgressQuery = delayProgressQuery;
			this._autentification = autentification;
		}

		public ActiveProxyProcessor(ITransport transport, Autentification autentification)
		{
			_transport = transport;
			this._autentification = autentification;
		}
	

		public ActiveProxyProcessor(ITransport transport)
		{
			_transport = transport;
		}

		/// <summary>
		/// Null lists from a response are skipped; entries are appended to the current run's
		/// result.
		/// </summary>
		private void AddRangeErrorsAndWarnings(IEnumerable<LogMessage> errors, IEnumerable<LogMessage> warnings)
		{
			if (errors != null)
				Errors.AddRange(errors);
			if (warnings != null)
				Warnings.AddRange(warnings);
		}

		#region IDigestProcessor Members
		public event ProcessingProgressHandler ProcessingProgress;
		
		/// <summary>
		/// Nothing stops at once: the request in progress completes, then ChangeState routes the
		/// loop to TerminationState.
		/// </summary>
		public void AbortCurrentProcessing()
		{
			_terminationRequired = true;
		}

		/// <summary>
		/// Runs the whole job synchronously on the calling thread. Activate already logs exceptions
		/// from the states, so this catch handles failures in SetUserCancelError or FillDigest,
		/// such as an unparsable final response.
		/// </summary>
		public TextProcessingResult ProcessText(string requestID,	List<TextSegment> textSources,	TextProcessParams textProcessParams)
		{
			_resultingDigest = new TextProcessingResult();
			_terminationRequired = false;
			_textProcessParams = textProcessParams;
			_textSegments = textSources;
			
			try
			{
				_state = new AnnotateStartState(this);
				while (_state != null)
					_state.Activate();

				// On cancel, the user-cancel message replaces every collected error, and
				// FillDigest then adds nothing, so a cancelled run returns no documents.
				SetUserCancelError();
				FillDigest();
			}
			catch (Exception e)
			{				
				Errors.Add(new LogMessage(LogMessage.MessageType.Fatal, e.Message));				
			}

			// Duplicates are removed last, so the fatal message from the catch block is included
			// in the check.
			RemoveSameErrors(Errors);
			return _resultingDigest;
		}

		private void SetUserCancelError()
		{
			if (_terminationRequired)
			{
				Errors.Clear();
				Errors.Add(new LogMessage(LogMessage.MessageType.Error, "Session is canceled by user."));
			}
		}

		private void FillDigest()
		{
			if ((!_terminationRequired)&&(_resultResponse != null))
			{// закончили, получен окончательный ответ
				DigestResponse response = new DigestResponse(_resultResponse);
				ProcessingFinishedResponse finish = new ProcessingFinishedResponse(response.ResponseParams);				
				_resultingDigest.Files = finish.Files;
				_resultingDigest.QueryParams = finish.QueryParams;
				_resultingDigest.Documents.AddRange(finish.Documents);
			}
		}
		#endregion

		/// <summary>
		/// Keeps the first message with each Text in its original order, comparing text only and
		/// not message type. For example, [A as Error, B, A as Fatal] becomes [A as Error, B].
		/// </summary>
		private static void RemoveSameErrors(List<LogMessage> errors)
		{
			List<LogMessage> uniqueErrors = new List<LogMessage>();
			foreach (LogMessage error in errors)
			{
				bool isNew = true;
				foreach (LogMessage added in uniqueErrors)
					if (added.Text == error.Text)
						isNew = false;
				if (isNew)
					uniqueErrors.Add(error);
			}

			errors.Clear();
			errors.AddRange(uniqueErrors);
		}

		/// <summary>
		/// Activate wraps TryActivateState: any exception is recorded as a Fatal message with its
		/// full text and stack trace, and the loop moves to _afterErrorState. Each TryActivateState
		/// must end with ChangeState; otherwise _state stays the same and the loop runs that state
		/// again.
		/// </summary>
		abstract public class BaseActiveClientState
		{
			protected bool _Activated;
			public bool Activated { get { return _Activated; } }
			public readonly ActiveProxyProcessor Processor;
			/// <summary>
			/// State to move to when TryActivateState throws; null ends the loop.
			/// </summary>
			protected BaseActiveClientState _afterErrorState;
			public BaseActiveClientState(ActiveProxyProcessor processor)
			{
				Processor = processor;
			}
			public void Activate()
			{
				_Activated = true;
				try
				{
					TryActivateState();
				}
				catch (Exception e)
				{
					Processor.Errors.Add(new LogMessage(LogMessage.MessageType.Fatal, e.ToString()));
					this.ChangeState(_afterErrorState);
				}
			}
			/// <summary>
			/// Once termination is requested, any non-null next state is replaced by a fresh
			/// TerminationState so the server session gets closed. Null still ends the loop, which
			/// also stops TerminationState from repeating itself.
			/// </summary>
			public void ChangeState(BaseActiveClientState nextState)
			{
				if (Processor._terminationRequired && nextState != null)
					Processor._state = CreateTerminationState();
				else
					Processor._state = nextState;
			}
			public BaseActiveClientState CreateTerminationState()
			{
				return new TerminationState(Processor);
			}
			public BaseActiveClientState CreateProgressState()
			{
				return new ProgressState(Processor);
			}
			abstract protected void TryActivateState();
		}

		/// <summary>
		/// Makes one progress poll per activation and schedules a new ProgressState while the
		/// server still reports ProgressInfo.
		/// </summary>
		private class ProgressState : BaseActiveClientState
		{
			public ProgressState(ActiveProxyProcessor processor)
				: base(processor)
			{
				this._afterErrorState = CreateTerminationState();
			}			
			
			override protected void TryActivateState()
			{
				// Throttles polling. For example, with a one-second delay and the last poll 0.3 s
				// ago, it sleeps 0.7 s; if more than a second has passed, it does not sleep.
				TimeSpan delay = DateTime.Now - Processor._lastActiveProgressTime;
				if (delay < Processor._delayProgressQuery)
					Thread.Sleep(Processor._delayProgressQuery.Subtract(delay));

				Processor._lastActiveProgressTime = DateTime.Now;

				DigestQuery query = new DigestQuery(DigestQueryType.GetProgressQuery);
				ProgressQuery queryParams = new ProgressQuery(Processor._sessionID);
				queryParams.FillXmlElement(query.QueryParams);
				QuerySegment querySegment = new QuerySegment(SegmentType.XmlSegment, query.ToArray());
				QuerySegment autentificationSegment = QuerySegment.CreateAutentificationSegment(Processor._autentification);

				DigestTransportProtocol request = new DigestTransportProtocol(autentificationSegment, querySegment);
				ClientServerInteractor _interactor = new ClientServerInteractor(Processor._transport, Processor.CountTryingTransfer);
				byte[] responseByte = _interactor.GetResponse(request.AsByteArray());

				request = new DigestTransportProtocol(responseByte);
				querySegment = request.GetQuerySegment();
				DigestResponse response = new DigestResponse(querySegment.QueryAsBinary);
				Processor.AddRangeErrorsAndWarnings(response.Errors, response.Warnings);

				// Any response type other than ProgressInfo counts as the final result.
				if (response.ResponseType == DigestResponseType.ProgressInfo)
				{// еще не закончили, проверяем удаленный процесс
					ProgressResponse progress = new ProgressResponse(response.ResponseParams);
					Processor.OnProcessingProgress(new DigestProgressArgs(progress.Done, progress.Description));

					// формируем новое состояние
					ChangeState(CreateProgressState());
				}
				else
				{// закончили, получен окончательный ответ
					Processor.OnProcessingProgress(new DigestProgressArgs(1, "Finished processing on server."));

					// формируем новое состояние
					Processor._resultResponse = response.ToXMLString();
					// Going to TerminationState after the final answer means the server session is
					// also closed on normal completion.
					ChangeState(CreateTerminationState());
				}
			}
		}
		/// <summary>
		/// First state of every run. It sends the processing parameters and all text segments in
		/// one request.
		/// </summary>
		private class AnnotateStartState : BaseActiveClientState
		{
			public const string messageStartedSendText = "The source is sending to the server...";
			public const string messageFinishedSendText = "The source was sent to the server.";

			public AnnotateStartState(ActiveProxyProcessor processor)
				: base(processor)
			{
				this._afterErrorState = CreateTerminationState();
			}			
		
			override protected void TryActivateState()
			{
				Processor.OnProcessingProgress(new DigestProgressArgs(0, messageStartedSendText));
				DigestQuery query = new DigestQuery(DigestQueryType.AnnotateStartQuery);
				Processor._textProcessParams.FillXmlElement(query.QueryParams);
				QuerySegment querySegment = new QuerySegment(SegmentType.XmlSegment, query.ToArray());
				QuerySegment autentificationSegment = QuerySegment.CreateAutentificationSegment(Processor._autentification);

				DigestTransportProtocol request = new DigestTransportProtocol(autentificationSegment, querySegment, Processor._textSegments);
				ClientServerInteractor _interactor = new ClientServerInteractor(Processor._transport, Processor.CountTryingTransfer);
				byte[] responseByte = _interactor.GetResponse(request.AsByteArray());
	
				request = new DigestTransportProtocol(responseByte);				
				querySegment = request.GetQuerySegment();
				DigestResponse response = new DigestResponse(querySegment.QueryAsBinary);
				// The start response is parsed before its errors are copied, so if parsing throws,
				// only the exception logged by Activate is recorded.
				ProcessingStartedResponse started = new ProcessingStartedResponse(response.ResponseParams);
				Processor.AddRangeErrorsAndWarnings(response.Errors, response.Warnings);
				
				// получили ID
				Processor._sessionID = started.SessionID;
				Processor.OnProcessingProgress(new DigestProgressArgs(0, messageFinishedSendText));

				// формируем новое состояние
				ChangeState(CreateProgressState());
			}
		}
		/// <summary>
		/// Its _afterErrorState is null, so a failed terminate request ends the loop instead of
		/// being retried.
		/// </summary>
		private class TerminationState : BaseActiveClientState
		{
			public TerminationState(ActiveProxyProcessor processor)
				: base(processor)
			{
				this._afterErrorState = null;
			}
		
		
			override protected void TryActivateState()
			{				
				DigestQuery query = new DigestQuery(DigestQueryType.TerminateQuery);
				TerminateQuery queryParams = new TerminateQuery(Processor._sessionID);
				queryParams.FillXmlElement(query.QueryParams);
				QuerySegment querySegment = new QuerySegment(SegmentType.XmlSegment, query.ToArray());
				QuerySegment autentificationSegment = QuerySegment.CreateAutentificationSegment(Processor._autentification);

				DigestTransportProtocol request = new DigestTransportProtocol(autentificationSegment, querySegment);
				ClientServerInteractor _interactor = new ClientServerInteractor(Processor._transport, Processor.CountTryingTransfer);
				byte[] responseByte = _interactor.GetResponse(request.AsByteArray());

				request = new DigestTransportProtocol(responseByte);
				querySegment = request.GetQuerySegment();
				DigestResponse response = new DigestResponse(querySegment.QueryAsBinary);
				Processor.AddRangeErrorsAndWarnings(response.Errors, response.Warnings);

				ChangeState(null);
			}
		}
	}
}
