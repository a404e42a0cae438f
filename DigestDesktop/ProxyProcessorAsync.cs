/*
 * Runs ActiveProxyProcessor jobs on a background thread and raises progress and end events on the
 * UI thread. BeginProcessText builds a new processor from the current transport, poll delay and
 * authentication, hooks its progress event and starts the thread. The thread stores the
 * post-processed result in LastProcessingResult and raises ProcessingEndAsync. processStarted,
 * read through Busy, marks a running job, and terminationRequired tells the thread that
 * AbortCurrentProcessing has already raised the end event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Ralrilor.Digest.Client;


namespace Ralrilor.Digest
{	
	public class ProxyProcessorAsync : Component, IDigestProcessorAsync
	{
		private bool processStarted = false;
		private bool terminationRequired;
		private ITransport transport;

		public TimeSpan DelayProgressQuery
		{
			get { return this.delayProgressQuery; }
			set { this.delayProgressQuery = value; }
		}
		private TimeSpan delayProgressQuery = new TimeSpan(0, 0, 1);
		private TextProcessingResult textProcessingResult;
		public ITransport Transport
		{
			get { return this.transport; }
			set { this.transport = value; }
		}
		private Thread processThread;
		private IDigestProcessor proxyProcessor;		
		private Autentification _autentification;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The running processor keeps the value it got at BeginProcessText, so the setter throws
		/// while a job is running.
		/// </summary>
		public Autentification Autentification
		{
			get { return _autentification; }
			set 
			{
				if (Busy())
					throw new AccessViolationException("Can't change autentification data. Transport is in use.");
				_autentification = value;
			}
		}

		/// <summary>
		/// Null from BeginProcessText until the background thread has finished.
		/// </summary>
		public TextProcessingResult LastProcessingResult
		{
			get { return textProcessingResult; }
		}

		public ProxyProcessorAsync()
		{
			InitializeComponent();
		}

		public ProxyProcessorAsync(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		#region IDigestProcessorAsync Members
		public event ProcessingProgressHandler ProcessingProgressAsync;
		public event ProcessingProgressHandler ProcessingEndAsync;

		/// <summary>
		/// Asks the processor to stop, waits up to 10 seconds, then aborts the thread and polls
		/// every 10 ms until it is dead. The end event is raised here directly on the calling
		/// thread, and terminationRequired stops the background thread from raising a second one.
		/// </summary>
		public void AbortCurrentProcessing()
		{
			if ((proxyProcessor != null)&&Busy())
			{
				terminationRequired = true;
				
				// ремнинг тред нам не нужен
				proxyProcessor.AbortCurrentProcessing();
				processThread.Join(new TimeSpan(0, 0, 10));
				if (processThread.IsAlive)
				{
					processThread.Abort();
					while (processThread.IsAlive)
						Thread.Sleep(10);
				}
				
				// в данном случае надо уведомить плагины
				processStarted = false;
				OnProcessingEndAsync(new DigestProgressArgs(String.Empty, 1, "Text processing is finished"));
			}
		}
		#region BeginProcessText и вспомагательные декларации
		private class BeginningTextProcessingParams
		{
			public string ID;
			public List<TextSegment> TextSources;
			public TextProcessParams TextProcessParams;

			public BeginningTextProcessingParams(string id, List<TextSegment> textSources, TextProcessParams textProcessParams)
			{
				this.ID = id;
				this.TextSources = textSources;
				this.TextProcessParams = textProcessParams;
			}
		}
		private delegate void ShowProgress(DigestProgressArgs args);

		/// <summary>
		/// Returns once the thread has started; results arrive through ProcessingEndAsync and
		/// LastProcessingResult.
		/// </summary>
		public void BeginProcessText(string requestID,  List<TextSegment> textSources, TextProcessParams textProcessParams)
		{
			try			
			{					
				terminationRequired = false;
				textProcessingResult = null;
			
				proxyProcessor = new ActiveProxyProcessor(this.Transport, this.delayProgressQuery, _autentification);
				proxyProcessor.ProcessingProgress += new ProcessingProgressHandler(proxyProcessor_ProcessingProgress);

				processThread = new Thread(new ParameterizedThreadStart(ProcessText));
				// A background thread does not keep the process alive at exit.
				processThread.IsBackground = true;
				// Set before Start, so Busy is already true when this method returns.
				processStarted = true;
				processThread.Start(new BeginningTextProcessingParams(requestID, textSources, textProcessParams));				
			}
			catch (ThreadAbortException)
			{
			}
		}

		private void proxyProcessor_ProcessingProgress(object sender, DigestProgressArgs args)
		{
			this.GenerateEventWithControlInvoke(new ShowProgress(OnProcessingProgressAsync), args);
		}

		/// <summary>
		/// Uses BeginInvoke on the first open form so handlers run on that form's thread without
		/// blocking the worker. If no form is open, the event is not raised at all.
		/// </summary>
		private void GenerateEventWithControlInvoke(Delegate method, object args)
		{
			if (System.Windows.Forms.Application.OpenForms.Count > 0)
			{
				System.Windows.Forms.Application.OpenForms[0].BeginInvoke(method, new object[1] { args });
			}
		}

		private void OnProcessingProgressAsync(DigestProgressArgs args)
		{
			if (ProcessingProgressAsync != null)
				ProcessingProgressAsync(this, args);
		}

		private void OnProcessingEndAsync(DigestProgressArgs args)
		{
			if (ProcessingEndAsync != null)
				ProcessingEndAsync(this, args);
		}

		/// <summary>
		/// Runs on the background thread. When AbortCurrentProcessing aborts it, the exception is
		/// swallowed, and AbortCurrentProcessing resets processStarted itself.
		/// </summary>
		private void ProcessText(object param)
		{
			try
			{
				BeginningTextProcessingParams processingParams = (BeginningTextProcessingParams)param;				
				textProcessingResult = PostProcessing.FormPostProcessResult(proxyProcessor.ProcessText(processingParams.ID, processingParams.TextSources, processingParams.TextProcessParams));
				
				if (terminationRequired== false)
					GenerateEventWithControlInvoke(new ShowProgress(OnProcessingEndAsync), new DigestProgressArgs(String.Empty, 1, "Text processing is finished"));

				processStarted = false;
			}
			catch (ThreadAbortException)
			{
			}			
		}		
		#endregion
		
		public bool Busy()
		{
			return processStarted;
		}

		/// <summary>
		/// While a job runs, this reuses its processor; otherwise it builds a new one from the
		/// current settings.
		/// </summary>
		public GlobalParam GetGlobalParam(GlobalParam.Params requiredParams)
		{
			if (proxyProcessor == null || !Busy())
				proxyProcessor = new ActiveProxyProcessor(this.Transport, this.delayProgressQuery, this._autentification);
			
			return proxyProcessor.GetGlobalParam(requiredParams);
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Требуемый метод для поддержки конструктора — не изменяйте 
		/// <summary> 
		/// Required methods for designer support  don't change with code editor
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion
	}
}
