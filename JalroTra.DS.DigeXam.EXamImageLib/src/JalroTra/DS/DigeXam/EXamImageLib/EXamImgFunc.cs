/*
 * Base for single-step image operations. A caller fills numbered input and output slots with an
 * image and the rectangle to process, sets a parameter object, then calls Apply. Here Apply only
 * marks the instance applied; derived operations extend it. The slot arrays are sized from the
 * virtual InputPins and OutputPins counts when the instance is built. Copy and Clone duplicate
 * slots and parameters between instances of the same runtime type. Serialization stores just the
 * parameter object, and Dispose releases only the slot wrappers, not the images they hold.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable]
	public abstract class EXamImgFunc : System.Runtime.Serialization.ISerializable, IDisposable
	{
		#region function internal FuncImageRect
		/// <summary>
		/// Pairs an image with the rectangle of it that an operation reads or writes. Disposing it
		/// only drops the image reference and leaves the image itself alone.
		/// </summary>
		protected internal class FuncImageRect : IDisposable
		{
			public EXamImage image;
			public System.Drawing.Rectangle rect;
			private bool myDisposed = false;
			
			public FuncImageRect()
			{}
			public FuncImageRect(EXamImage inImage, System.Drawing.Rectangle inRect)
			{
				image = inImage;
				rect = inRect;
			}
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			private void Dispose(bool disposing)
			{
				if(!myDisposed)
				{
					if(disposing)
					{
						image = null;
					}
					//no unsafe resources
				}
				myDisposed = true;
			}
			~FuncImageRect()
			{
				Dispose(false);
			}
		};
		#endregion function internal FuncImageRect
		#region class Parameter

		[Serializable]
		public class Parameter : ISerializable
		{
			public virtual void Copy(EXamImgFunc.Parameter From)
			{
			}
			public virtual EXamImgFunc.Parameter Clone()
			{
				return null;
			}
			public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
			{
			}
		};
		#endregion class Parameter
		#region protected members
		/// <summary>
		/// Holds the operation's settings. Derived constructors replace it with their own Parameter
		/// subclass, which their typed Param properties cast back to.
		/// </summary>
		protected internal EXamImgFunc.Parameter myParam;
		protected internal FuncImageRect[] myInputs;
		protected internal FuncImageRect[] myOutputs;

		private bool myDisposed    = false;
		private bool myApplied     = false;

		#endregion
		#region construction/destruction/procedures
		protected EXamImgFunc()
		{
			// InputPins and OutputPins are virtual and called from the base constructor, so a
			// derived override runs before the derived constructor body and must not depend on
			// derived fields.
			myInputs = new FuncImageRect[InputPins];
			myOutputs = new FuncImageRect[OutputPins];
		}
		protected EXamImgFunc(SerializationInfo info, StreamingContext context)
		{
			myInputs = new FuncImageRect[InputPins];
			myOutputs = new FuncImageRect[OutputPins];
			EXamImgFunc.Parameter temp = new EXamImgFunc.Parameter();
			// The value stored under "Param" is requested as the base Parameter type; temp exists
			// only to supply that type.
			myParam = (EXamImgFunc.Parameter) info.GetValue("Param", temp.GetType());
			temp = null;
		}
		#endregion
		#region properties
		
		public EXamImgFunc.Parameter Param
		{
			get { return myParam; }
			set { myParam = value; }
		}

		public virtual int InputPins	{ get { return 1; } }
		public virtual int OutputPins	{ get { return 1; } }

		public bool Applied
		{
			get { return myApplied; }
			set { myApplied = value; }
		}

		#endregion
		#region public prodedures

		public virtual void SetInput(int Index, EXamImage inImage)
		{
			// An index past the slot count is ignored rather than rejected, and a null image
			// empties the slot.
			if(Index >= myInputs.Length)
				return;
			if(inImage == null)
			{
				myInputs[Index] = null; return;
			}

			// Without a rectangle, the whole image is the region, sized from its Info width and
			// height.
			SetInput(Index, inImage, new System.Drawing.Rectangle(0, 0, inImage.Info.Width, inImage.Info.Height));
		}
		public virtual void SetInput(int Index, EXamImage inImage, System.Drawing.Rectangle rect)
		{
			if(Index >= myInputs.Length)
				return;
			// An existing wrapper is updated in place instead of being replaced.
			if(myInputs[Index] == null)
			{
				myInputs[Index] = new FuncImageRect(inImage, rect);
			}
			else
			{
				myInputs[Index].image = inImage;
				myInputs[Index].rect = rect;
			}
		}
		public void SetOutput(int Index, EXamImage outImage)
		{
			if(Index >= myOutputs.Length)
				return;

			if(outImage != null)
			{
				SetOutput(Index, outImage, new System.Drawing.Rectangle(0, 0, outImage.Info.Width, outImage.Info.Height));
				return;
			}
			myOutputs[Index] = null;
		}
		public void SetOutput(int Index, EXamImage outImage, System.Drawing.Rectangle rect)
		{
			if(Index >= myOutputs.Length)
				return;

			if(myOutputs[Index] == null)
			{
				myOutputs[Index] = new FuncImageRect(outImage, rect);
			}
			else
			{
				myOutputs[Index].image = outImage;
				myOutputs[Index].rect = rect;
			}
		}
		public virtual void Copy(EXamImgFunc From)
		{
			// Copying between different operation types does nothing and reports nothing.
			if(From.GetType() != this.GetType())
				return;

			int i;
			for(i = 0; i < From.myInputs.Length; i++)
				if(From.myInputs[i] != null)
					myInputs[i] = new FuncImageRect(From.myInputs[i].image, From.myInputs[i].rect);
			for(i = 0; i < From.myOutputs.Length; i++)
				if(From.myOutputs[i] != null)
					myOutputs[i] = new FuncImageRect(From.myOutputs[i].image, From.myOutputs[i].rect);
			if(From.Param != null)
				myParam.Copy(From.Param);
		}
		public virtual EXamImgFunc Clone()
		{
			// Activator.CreateInstance needs a public parameterless constructor on the runtime
			// type.
			EXamImgFunc result = Activator.CreateInstance(this.GetType()) as EXamImgFunc;
			result.Copy(this);
			return result;
		}
		public virtual void Apply()
		{
			// Derived Apply methods call this to set the Applied flag.
			myApplied = true;
		}
		public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AddValue("Param", myParam);
		}
		#endregion

		#region Disposable
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		private void Dispose(bool disposing)
		{
			if(!myDisposed)
			{
				if(disposing)
				{
					// Only the wrappers are disposed; the images they referenced are not disposed
					// here.
					for(int i = 0; i < myInputs.Length; i++)
						if(myInputs[i] != null)
							myInputs[i].Dispose();
					myInputs = null;
					
					for(int i = 0; i < myOutputs.Length; i++)
						if(myOutputs[i] != null)
							myOutputs[i].Dispose();
					myOutputs = null;
				}
				//no unsafe Handles/Pointers
			}
			myDisposed = true;
		}
		~EXamImgFunc()
		{
			Dispose(false);
		}
		#endregion Disposable
	}
}
