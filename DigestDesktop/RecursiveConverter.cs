/*
 * Turns a file into text entities, opening containers recursively. ConvertData sends each data
 * entity, in priority order, to an error entity, the storage extractor, a PDF converter, the OCR
 * converter for TIFF, or the general format converter, and appends every result to one shared
 * list. GetTextEntities resets that list on each call and then, when DOS formatting removal is on,
 * strips new lines from every non-null text.
 */
using System;
using System.Collections.Generic;
using Ralrilor.Converters;

namespace Ralrilor.Digest
{
	public class RecursiveConverter : BaseFormatConverter
	{
		private List<TextEntity> textEntities;
		private BaseExtractor extractor = new StorageExtractor();
		private BaseFormatConverter textConverter;
		/// <summary>
		/// Null when OCR is disabled, because CreateOcrPdfConverter returns null then.
		/// </summary>
		private PDFConverter _OCRPDFConverter = OCRPDFConverter.CreateOcrPdfConverter();
		private PDFConverter _vectorPDFConverter = new XPDFConverter(Converters.WaitingForStartTime, Converters.AutoDeletingTime);

		private readonly string messageOCRNotEnable =
			"You have selected option \"OCR only\", but server does not support OCR. You may try to process this data using another convertion scenario.";

		private TextProcessParams.OcrConverterSelectionParams converterSelection;

		public RecursiveConverter(TextProcessParams.OcrConverterSelectionParams converterSelection, bool removeDosFormatting)
			: base(removeDosFormatting)
		{
			this.converterSelection = converterSelection;
			textConverter = new FormatConverter(removeDosFormatting);
		}

		public override List<TextEntity> GetTextEntities(string filename, byte[] data)
		{
			// A field rather than a local because the recursive ConvertData appends to it.
			textEntities = new List<TextEntity>();

			List<DataEntity> entities = new List<DataEntity>();
			entities.Add(new DataEntity(filename, data));
			ConvertData(entities);

			foreach (TextEntity entity in textEntities)
			{
				if (DosFormattingRemoved && entity.Text != null)
					entity.Text = StringsGlue.RemoveNewLines(entity.Text);
			}
			return textEntities;
		}

		private void CheckCorrectNames(List<TextEntity> entities)
		{
			foreach (TextEntity entity in entities)
			{
				entity.Name = NameCorrector.MakeNameCorrectly(entity.Name);
			}
		}

		private void ConvertData(List<DataEntity> dataEntities)
		{
			foreach (DataEntity dataEntity in dataEntities)
			{
				if (dataEntity.HaveErrors())
				{
					// An entity whose extraction failed becomes an empty text entity that carries
					// its errors.
					TextEntity errorTextEntity = new TextEntity("", dataEntity.Name, null, FormatConverter.ConverterName, FormatConverter.OCR, -1,-1);
					errorTextEntity.Errors.AddRange(dataEntity.Errors);
					textEntities.Add(errorTextEntity);
				}
				else if (Formats.IsContainer(dataEntity.Name, dataEntity.Data))
				{
					List<DataEntity> enteties = extractor.GetDataEntities(dataEntity.Name, dataEntity.Data);
					ConvertData(enteties);
				}
				else if (Converters.PDFEnable && Formats.IsPDF(dataEntity.Name, dataEntity.Data))
				{
					// Null only with ExtractTextOnly while OCR is disabled; that case gives an
					// empty entity with a code 6 notice.
					var converter = CreatePDFConverter();
					if(converter != null)
					{
						TextEntity text = converter.Convert(dataEntity.Name, dataEntity.Data);
						textEntities.Add(text);
					}
					else
					{
						TextEntity emptyText = new TextEntity(PDFConverter.FormatID, dataEntity.Name, "", null, dataEntity.Data.Length);
						emptyText.Errors.Add(new LogMessage(6, messageOCRNotEnable));
						textEntities.Add(emptyText);
					}
                }
				else if (Converters.PDFEnable && Converters.OCREnable &&
				         Formats.IsTiff(dataEntity.Name, dataEntity.Data) &&
				         converterSelection != TextProcessParams.OcrConverterSelectionParams.VectorOnly)
				{
					// TIFF goes to OCR unless vector-only is chosen, with a new converter, and so
					// a new ID, for each file.
					PDFConverter converter = new OCRPDFConverter(Converters.OCRInput, Converters.OCROutput, Converters.OCRError, Converters.WaitingForStartTime, Converters.AutoDeletingTime);
					TextEntity text = converter.Convert(dataEntity.Name, dataEntity.Data);
					textEntities.Add(text);
				}
				else
				{
					// Other files use the general converter, and each name loses a trailing
					// WordML, OpenDocument or PresentationML suffix.
					List<TextEntity> entities = textConverter.GetTextEntities(dataEntity.Name, dataEntity.Data);
					CheckCorrectNames(entities);
					textEntities.AddRange(entities);
				}
			}
		}

		/// <summary>
		/// ExtractTextOnly gives the OCR converter or null, VectorOrOcr prefers OCR and falls back
		/// to vector, and any other choice gives the vector converter.
		/// </summary>
		public PDFConverter CreatePDFConverter()
		{
			if (converterSelection == TextProcessParams.OcrConverterSelectionParams.ExtractTextOnly)
			{
				if(Converters.OCREnable)
					return _OCRPDFConverter;
				else
					return null;
			}
			if (converterSelection == TextProcessParams.OcrConverterSelectionParams.VectorOrOcr)
			{
				if(Converters.OCREnable)
					return _OCRPDFConverter;
				else
					return _vectorPDFConverter;
			}            
			
			return _vectorPDFConverter;
		}

		private bool MustOCR()
		{
			return Converters.OCREnable && (converterSelection == TextProcessParams.OcrConverterSelectionParams.ExtractTextOnly || converterSelection == TextProcessParams.OcrConverterSelectionParams.VectorOrOcr);
		}

		/// <summary>
		/// Stops both PDF converters and ignores their failures, including the exception from a
		/// null OCR converter.
		/// </summary>
		public override void Stop()
		{
			TryStopConverter(_OCRPDFConverter);
			TryStopConverter(_vectorPDFConverter);
		}

		private static void TryStopConverter(PDFConverter converter)
		{
			try{ converter.Stop(); } catch{}
		}
	}
}
