/*
 * Compares two equally sized regions of two images of the same type with the IPP quality index and
 * stores one float in Param.QualityIndex. No output image is written. Apply locks both regions for
 * reading and picks a routine by image type. 16-bit data is first converted into temporary float
 * buffers, and for RGB32 the three channel indices are averaged. If any check fails, the previous
 * value stays.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable()]
	public class EXamImgFuncImageQualityIndex : EXamImgFunc, ISerializable
	{
		public EXamImgFuncImageQualityIndex()
		{
			Param = new Parameter();
		}

		private EXamImgFuncImageQualityIndex(SerializationInfo info, StreamingContext context) : base(info, context)
		{}

		//--- Properties ---

		public new Parameter Param
		{
			// The new modifier hides the base Param; the as cast yields null if myParam is of
			// another type.
			get { return myParam as EXamImgFuncImageQualityIndex.Parameter; }
			set { myParam = value; }
		}

		/// <summary>
		/// The function has two inputs and no outputs.
		/// </summary>
		public override int OutputPins
		{
			get {return (0);}
		}

		public override int InputPins
		{
			get {return (2);}
		}
		
		//--- Methods ---

		public override void Apply()
		{
			base.Apply ();

			// The length check comes first so that myInputs[1] is never indexed past the end. The
			// sizes and types must match, since each routine walks both images with one roiSize.
			if (myInputs.Length < 2 ||
				myInputs[0] == null || myInputs[0].image == null ||
				myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0 ||
				myInputs[1] == null || myInputs[1].image == null ||
				myInputs[1].rect.Width != myInputs[0].rect.Width ||
				myInputs[1].rect.Height != myInputs[0].rect.Height ||
				myInputs[0].image.Info.Type != myInputs[1].image.Info.Type)
				return;

			EXamImageData dataSrc0, dataSrc1;
			IppiSize roiSize;

			dataSrc0 = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
			dataSrc1 = myInputs[1].image.LockBits(EXamImage.LockMode.Read, myInputs[1].rect);
			roiSize.width  = myInputs[0].rect.Width;
			roiSize.height = myInputs[0].rect.Height;

			unsafe
			{
				try
				{
					switch (myInputs[0].image.Info.Type)
					{
						case EXamImage.ImageType.Pal8Bit:
							// IPP writes the result straight into the parameter field through ref.
							ippi.ippiQualityIndex_8u32f_C1R(dataSrc0.DataPtr, dataSrc0.Pitch,
															dataSrc1.DataPtr, dataSrc1.Pitch,
															roiSize, ref Param.myQualityIndex);
							break;
						case EXamImage.ImageType.Gray16Bit:
						{
							int tmpPitch = 0;
							// These native buffers come from ippiMalloc and are released with
							// ippiFree at the end of this case.
							float* tmpSrc0 = ippi.ippiMalloc_32f_C1 (myInputs[0].rect.Width, myInputs[0].rect.Height, ref tmpPitch);
							float* tmpSrc1 = ippi.ippiMalloc_32f_C1 (myInputs[1].rect.Width, myInputs[1].rect.Height, ref tmpPitch);
							ippi.ippiConvert_16u32f_C1R(dataSrc0.DataPtr, dataSrc0.Pitch, tmpSrc0, tmpPitch, roiSize);
							ippi.ippiConvert_16u32f_C1R(dataSrc1.DataPtr, dataSrc1.Pitch, tmpSrc1, tmpPitch, roiSize);
							ippi.ippiQualityIndex_32f_C1R(tmpSrc0, tmpPitch, tmpSrc1, tmpPitch, roiSize, ref Param.myQualityIndex);
							ippi.ippiFree(tmpSrc0);
							ippi.ippiFree(tmpSrc1);
							break;
						}
						case EXamImage.ImageType.RGB32:
						{
							// One index per color channel, with alpha skipped, e.g. 0.9, 0.8 and
							// 0.7 average to 0.8.
							float[] result = new float[3];
							ippi.ippiQualityIndex_8u32f_AC4R(dataSrc0.DataPtr, dataSrc0.Pitch,
															 dataSrc1.DataPtr, dataSrc1.Pitch,
															 roiSize, result);
							Param.myQualityIndex = (result[0]+result[1]+result[2]) / 3;
							break;
						}
					}
				}
				catch (System.Exception)
				{}
			}

			// Both locks are released after the switch, including when an exception was caught.
			myInputs[0].image.UnlockBits (ref dataSrc0);
			myInputs[1].image.UnlockBits (ref dataSrc1);
		}

		//--- Nested classes ---

		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			/// <summary>
			/// Internal so Apply can pass it by ref to IPP; outside code reads it through
			/// QualityIndex.
			/// </summary>
			internal float myQualityIndex;

			public float QualityIndex {get {return myQualityIndex;}}

			public Parameter()
			{}

			/// <summary>
			/// Nothing is serialized, so QualityIndex is 0 after restoring.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context)
			{}

			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{}

			public override void Copy (EXamImgFunc.Parameter From)
			{
				if (From.GetType() != GetType())
					return;

				Parameter FromH = From as Parameter;
				myQualityIndex = FromH.myQualityIndex;
			}

			/// <summary>
			/// The clone is filled through Copy, so it carries the current quality index.
			/// </summary>
			public override EXamImgFunc.Parameter Clone()
			{
				Parameter Clone_ = new Parameter();
				Clone_.Copy (this);
				return (Clone_);
			}
		} // end of nested class "Parameter"
	}
}
