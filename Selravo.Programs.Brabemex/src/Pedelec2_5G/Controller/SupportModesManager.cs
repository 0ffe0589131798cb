using Selravo.DataTypes;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Threading;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.Controller
{
	[XmlRoot("Support")]
	[Serializable()]
	public class SupportModesManager
	{
		//local vars
		private const int MAXIMUM_READ_RETRIES = 10;
		private MotorController _motorController;
		private BackgroundWorker _asyncReadBackgroundWorker;
		private BackgroundWorker _asyncWriteBackgroundWorker;

		//public vars
		[XmlIgnore]
		public const int MAXIMUM_SUPPORT_MODES = 15;
		[XmlIgnore]
		public const int MAXIMUM_POINTS_PER_MODE = 10;
		public const int MINIMUM_POINTS_PER_MODE = 2;
		public const double MAXIMUM_POINT_SPEED_VALUE = 99;
		public const UInt16 MAXIMUM_POINT_POWER_VALUE = 1000;

		[XmlArray("SupportModes"), XmlArrayItem(typeof(SupportMode), ElementName = "SupportMode")]
		public List<SupportMode> Modes;
		[XmlElement("SupportModeCount")]
		public Int32 SupportModeCount;

		/// <summary>
		/// SupportModesManager constructor
		/// </summary>
		/// <param name="controller">Motor controller instance that will contain the supportmodes.</param>
		public SupportModesManager(MotorController controller)
		{
			Modes = new List<SupportMode>();
			if(controller != null)
			{
				_motorController = controller;
			} else
			{
				throw new ArgumentNullException("controller", "Motor controller cannot be null!");
			}
		}

		#region async reading
		/// <summary>
		/// asynchonously reads the supportmodes from the motor controller in a background thread.
		/// when reading cancel thread by calling the following function: "CancelReadingSupportModes()"
		/// </summary>
		/// <param name="readingProcessEventhandler">Eventhandler that will be notified when progress has changed (will contain a (int)percentage from 0-100 and a (string)status)</param>
		/// <param name="readingCompletedHandler">Eventhandler that will be notified when reading has completed</param>
		public void ReadSupportModesFromMotorControllerAsync(ProgressChangedEventHandler readingProcessEventhandler = null, RunWorkerCompletedEventHandler readingCompletedHandler = null)
		{
			this._asyncReadBackgroundWorker = new BackgroundWorker();
			this._asyncReadBackgroundWorker.WorkerReportsProgress = true;
			this._asyncReadBackgroundWorker.WorkerSupportsCancellation = true;
			this._asyncReadBackgroundWorker.ProgressChanged += readingProcessEventhandler;
			this._asyncReadBackgroundWorker.RunWorkerCompleted += readingCompletedHandler;
			this._asyncReadBackgroundWorker.DoWork += new DoWorkEventHandler(this.ReadSupportCurveBackgroundWorker_DoWork);
			this._asyncReadBackgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// cancels the asynchonously reading of the supportmodes
		/// </summary>
		public void CancelReadingSupportModes()
		{
			if (this._asyncReadBackgroundWorker != null && this._asyncReadBackgroundWorker.WorkerSupportsCancellation && this._asyncReadBackgroundWorker.IsBusy)
			{
				this._asyncReadBackgroundWorker.CancelAsync();
			}
		}

		/// <summary>
		/// Background worker event that is called during the asynchonously reading of the supportmodes
		/// </summary>
		/// <param name="sender">Object that triggered the background worker event</param>
		/// <param name="doWorkEventArgs">Arguments of the event (not used)</param>
		private void ReadSupportCurveBackgroundWorker_DoWork(object sender, DoWorkEventArgs doWorkEventArgs)
		{
			BackgroundWorker backgroundWorker = sender as BackgroundWorker;
			this.ReadSupportModesFromMotorController(backgroundWorker, 0, 100);
		}

		/// <summary>
		/// Reads the supportmodes from the motorcontroller (in same thread, is synchonously)
		/// </summary>
		/// <param name="backgroundWorker">BackgroundWorker object used for reporting the progress</param>
		/// <param name="startPercentage">Percentage that is assigned to the start position of this reading function</param>
		/// <param name="endPercentage">Percentage that is assigned to the end position of this reading function</param>
		public void ReadSupportModesFromMotorController(BackgroundWorker backgroundWorker = null, int startPercentage = 0, int endPercentage = 100)
		{
			// Progress is spread over all 15 x 10 = 150 point reads, so each point adds (end -
			// start) / 150; for 0..100 that is about 0.667 percent per point.
			double currentPercentage = startPercentage;
			double progressStepSize = (endPercentage - startPercentage) / (double)(MAXIMUM_SUPPORT_MODES * MAXIMUM_POINTS_PER_MODE);

			lock (Modes)
				lock (_motorController)
				{
					// A fresh list is built on every read, so modes from an earlier read or from
					// XML never mix with the values just read.
					Modes = new List<SupportMode>();
					// The controller's mode count is read first; ValidateSupportModes later uses
					// it to cut the 15 modes read down to this count.
					SupportModeCount = Convert.ToInt32(_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_NUMBER).ReadBlocking());

					// All 15 mode slots and all 10 point slots are always read, whatever count the
					// controller reports.
					for (int currentModeIndex = 0; currentModeIndex < MAXIMUM_SUPPORT_MODES; currentModeIndex++)
					{
						// Pre-filled with nulls so each point can be stored at the index the
						// controller reports, not in arrival order.
						List<SupportModePoint> currentModePoints = new List<SupportModePoint>();
						for (int j = 0; j < MAXIMUM_POINTS_PER_MODE; j++)
						{
							 currentModePoints.Add(null);
						}
						for (int currentModePointIndex = 0; currentModePointIndex < MAXIMUM_POINTS_PER_MODE; currentModePointIndex++)
						{
							int retryCounter = 0;
							SupportModePoint supportModePoint = null;
							do
							{
								// The request carries the mode index first, then the point index,
								// matching the first two bytes of the point layout.
								byte[] indexes = new byte[] { (byte)currentModeIndex, (byte)currentModePointIndex };
								try
								{
									supportModePoint = (SupportModePoint)_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_DATA).ReadBlocking(indexes);
								} catch
								{
									//ignore for retry
									supportModePoint = null;
								}
								// A reply for a different mode or point is treated like a failed
								// read and retried, so a stale reply never lands in the wrong
								// slot.
								if (supportModePoint != null && (supportModePoint.SupportModeIndex != currentModeIndex || supportModePoint.PointIndex != currentModePointIndex))
								{
									 supportModePoint = null;
								}
								if (supportModePoint != null)
								{
									 break;
								}
							} while (retryCounter++ < MAXIMUM_READ_RETRIES);

							if (retryCounter >= MAXIMUM_READ_RETRIES || supportModePoint == null)
							{
								// One point that cannot be read after its retries aborts the whole
								// read; the modes read so far are left in the new list.
								throw new Exception("Maximum curve point read retries is surpassed, try again.");
							}
							
							currentModePoints[(int)supportModePoint.PointIndex] = supportModePoint;

							//report read progress change... 
							double currentProgressLocation = (currentModeIndex > 0) ? (currentModeIndex * MAXIMUM_POINTS_PER_MODE) + currentModePointIndex : currentModePointIndex;
							currentPercentage = startPercentage + (currentProgressLocation * progressStepSize);
							// Cancellation is checked only after a point is complete, so a point
							// is never half read; returning here also skips validation.
							if (backgroundWorker != null && backgroundWorker.CancellationPending)
							{
								backgroundWorker.ReportProgress((int)currentPercentage, "Reading supportmodes cancelled");
								return;
							}
							else
							{
								backgroundWorker?.ReportProgress((int)currentPercentage, "Reading Supportmode: " + (currentModeIndex + 1) + "/" + MAXIMUM_SUPPORT_MODES + " Point: " + (currentModePointIndex + 1) + "/" + MAXIMUM_POINTS_PER_MODE);
							}
						}
						try
						{
							// Modes are inserted in loop order, so a mode's list position equals
							// its controller index as long as every insert succeeds.
							Modes.Insert(currentModeIndex, new SupportMode(currentModePoints));
						}
						catch (Exception ex)
						{
							backgroundWorker?.ReportProgress((int)currentPercentage, "Error Reading: " + ex.Message);
						}
					}
				}
			//validate new indexes and values
			ValidateSupportModes();
			backgroundWorker?.ReportProgress((int)currentPercentage, "Supportmodes read successfully");
		}
		#endregion

		#region async writing
		/// <summary>
		/// asynchonously writes the supportmodes to the motor controller in a background thread.
		/// when writing cancel thread by calling the following function: "CancelWritingSupportCurves()"
		/// </summary>
		/// <param name="writingProcessEventhandler">Eventhandler that will be notified when progress has changed (will contain a (int)percentage from 0-100 and a (string)status)</param>
		/// <param name="writingCompletedHandler">Eventhandler that will be notified when writing has completed</param>
		public void WriteSupportModesToMotorControllerAsync(ProgressChangedEventHandler writingProcessEventhandler = null, RunWorkerCompletedEventHandler writingCompletedHandler = null)
		{
			this._asyncWriteBackgroundWorker = new BackgroundWorker();
			this._asyncWriteBackgroundWorker.WorkerReportsProgress = true;
			this._asyncWriteBackgroundWorker.WorkerSupportsCancellation = true;
			this._asyncWriteBackgroundWorker.ProgressChanged += writingProcessEventhandler;
			this._asyncWriteBackgroundWorker.RunWorkerCompleted += writingCompletedHandler;
			this._asyncWriteBackgroundWorker.DoWork += new DoWorkEventHandler(this.WriteSupportCurveBackgroundWorker_DoWork);
			this._asyncWriteBackgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// cancels the asynchonously writing of the supportmodes
		/// </summary>
		public void CancelWritingSupportCurves()
		{
			if (this._asyncWriteBackgroundWorker != null && this._asyncWriteBackgroundWorker.WorkerSupportsCancellation && this._asyncWriteBackgroundWorker.IsBusy)
			{
				this._asyncWriteBackgroundWorker.CancelAsync();
			}
		}

		/// <summary>
		/// Background worker event that is called during the asynchonously writing of the supportmodes
		/// </summary>
		/// <param name="sender">Object that triggered the background worker event</param>
		/// <param name="doWorkEventArgs">Arguments of the event (not used)</param>
		private void WriteSupportCurveBackgroundWorker_DoWork(object sender, DoWorkEventArgs doWorkEventArgs)
		{
			BackgroundWorker backgroundWorker = sender as BackgroundWorker;
			this.WriteSupportCurvesToMotorController(backgroundWorker, 0, 100);
		}

		/// <summary>
		/// Writes the supportmodes to the motorcontroller (in same thread, is synchonously)
		/// </summary>
		/// <param name="backgroundWorker">BackgroundWorker object used for reporting the progress</param>
		/// <param name="startPercentage">Percentage that is assigned to the start position of this writing function</param>
		/// <param name="endPercentage">Percentage that is assigned to the end position of this writing function</param>
		public void WriteSupportCurvesToMotorController(BackgroundWorker backgroundWorker = null, int startPercentage = 0, int endPercentage = 100)
		{
			lock (Modes)
			{
				double currentPercentage = startPercentage;
				double progressStepSize = (endPercentage - startPercentage) / (double)(MAXIMUM_SUPPORT_MODES * MAXIMUM_POINTS_PER_MODE);
				lock (_motorController)
				{
					// Validation runs before the count is sent, so the count written always equals
					// the number of modes that follow.
					ValidateSupportModes();
					_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_NUMBER).WriteBlocking(Modes.Count);
					// The controller always receives all 150 points; slots past the real data are
					// filled so that no old values stay behind.
					for (int currentModeIndex = 0; currentModeIndex < MAXIMUM_SUPPORT_MODES; currentModeIndex++)
					{
						for (int currentModePointIndex = 0; currentModePointIndex < MAXIMUM_POINTS_PER_MODE; currentModePointIndex++)
						{
							SupportModePoint supportModePoint = null;
							int supportModeIndex = 0;
							 
							if (Modes.Count > 0)
							{
								 // Mode slots past the last real mode repeat the last mode's
								 // points.
								 if(currentModeIndex > (Modes.Count - 1))
								 {
									 supportModeIndex = (Modes.Count-1);
								 } else
								 {
									 supportModeIndex = currentModeIndex;
								 }
								 if (currentModePointIndex < Modes[supportModeIndex].DataPoints.Count)
								 {
									 supportModePoint = new SupportModePoint { SpeedKmH = Modes[supportModeIndex].DataPoints[currentModePointIndex].SpeedKmH, Power = Modes[supportModeIndex].DataPoints[currentModePointIndex].Power };
								 }
								 else if (Modes[supportModeIndex].DataPoints.Count > 0)
								 {
									 supportModePoint = new SupportModePoint { SpeedKmH = Modes[supportModeIndex].DataPoints[Modes[supportModeIndex].DataPoints.Count - 1].SpeedKmH, Power = Modes[supportModeIndex].DataPoints[Modes[supportModeIndex].DataPoints.Count - 1].Power };
								 }
								 else
								 {
									 // A mode without points, or an empty list, is sent as
									 // all-zero points.
									 supportModePoint = new SupportModePoint { SpeedKmH = 0, Power = 0 };
								 }
							}
							else
							{
								 supportModePoint = new SupportModePoint { SpeedKmH = 0, Power = 0 };
							}
							
							// The indexes are set from the loop, not taken from the source point,
							// so the controller always gets the slot being written.
							supportModePoint.SupportModeIndex = (byte)currentModeIndex;
							supportModePoint.PointIndex = (byte)currentModePointIndex;
							_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_DATA).WriteBlocking(supportModePoint);
							// Leaves a short pause between the blocking writes of consecutive
							// points.
							Thread.Sleep(1);

							//report write progress change...
							double currentProgressLocation = (currentModeIndex > 0) ? (currentModeIndex * MAXIMUM_POINTS_PER_MODE) + currentModePointIndex : currentModePointIndex;
							currentPercentage = startPercentage + (currentProgressLocation * progressStepSize);
							// When cancelled, the points already sent stay on the controller and
							// the success message is not reported.
							if (backgroundWorker != null && backgroundWorker.CancellationPending)
							{
								backgroundWorker.ReportProgress((int)currentPercentage, "Writing supportmodes cancelled");
								return;
							}
							else
							{
								backgroundWorker?.ReportProgress((int)currentPercentage, "Writing Supportmode: "+(currentModeIndex+1)+"/"+MAXIMUM_SUPPORT_MODES+" Point: " + (currentModePointIndex + 1) + "/" + MAXIMUM_POINTS_PER_MODE);
							}
						}
					}
				}
				backgroundWorker?.ReportProgress((int)currentPercentage, "Supportmodes written successfully");
			}
		}
		#endregion

		/// <summary>
		/// Validate the supportmodes list (for indexing, value ranges, removing overlapping values etc.)
		/// </summary>
		public void ValidateSupportModes()
		{
			lock (Modes)
			{
				// SupportModeCount has to be set before this runs, because extra modes are dropped
				// here; SupportModesListModified sets it first for that reason.
				if (Modes.Count > SupportModeCount)
				{
					Modes.RemoveRange(SupportModeCount, Modes.Count - SupportModeCount);
				}
				for (int currentModeIndex = 0; currentModeIndex < Modes.Count; currentModeIndex++)
				{
					Modes[currentModeIndex].SupportModeIndex = currentModeIndex;
					int endPointIndex = Modes[currentModeIndex].DataPoints.Count-1;
					// Walks back over trailing points whose speed equals the one before (Equals
					// compares speed only) but never below MINIMUM_POINTS_PER_MODE. For example,
					// speeds 5, 10, 20, 20, 20 stop at index 2, which gives 5, 10, 20 after the
					// cut.
					for (; endPointIndex > MINIMUM_POINTS_PER_MODE - 1 && Modes[currentModeIndex].DataPoints[endPointIndex].Equals(Modes[currentModeIndex].DataPoints[endPointIndex - 1]); endPointIndex--) { }
					
					// Turns the index of the last distinct point into the start of the range to
					// remove.
					endPointIndex++;
					if (endPointIndex < Modes[currentModeIndex].DataPoints.Count-1)
					{
						if (endPointIndex >= MINIMUM_POINTS_PER_MODE - 1)
						{
							Modes[currentModeIndex].DataPoints.RemoveRange(endPointIndex, Modes[currentModeIndex].DataPoints.Count - endPointIndex);
						}
						else
						{
							Modes[currentModeIndex].DataPoints.RemoveRange(MINIMUM_POINTS_PER_MODE, Modes[currentModeIndex].DataPoints.Count - MINIMUM_POINTS_PER_MODE);
						}
					}

					for (int currentModePointIndex = 0; currentModePointIndex < Modes[currentModeIndex].DataPoints.Count; currentModePointIndex++)
					{
						Modes[currentModeIndex].SupportModeIndex = currentModeIndex;
						Modes[currentModeIndex].DataPoints[currentModePointIndex].PointIndex = (byte)currentModePointIndex;
						// Only upper limits are enforced: speed is capped at 99 km/h and power at
						// 1000 W, and lower values are left as they are.
						if (Modes[currentModeIndex].DataPoints[currentModePointIndex].SpeedKmH > MAXIMUM_POINT_SPEED_VALUE)
						{
							Modes[currentModeIndex].DataPoints[currentModePointIndex].SpeedKmH = MAXIMUM_POINT_SPEED_VALUE;
						}
						if (Modes[currentModeIndex].DataPoints[currentModePointIndex].Power > MAXIMUM_POINT_POWER_VALUE)
						{
							Modes[currentModeIndex].DataPoints[currentModePointIndex].Power = MAXIMUM_POINT_POWER_VALUE;
						}
					}
				}
				// After trimming, the count always matches the list, so a later write sends the
				// right number.
				SupportModeCount = Modes.Count;
			}
		}

		/// <summary>
		/// Call this after adding or removing modes in Modes; it takes the list's own length as the
		/// new count, so validation does not cut the new modes away.
		/// </summary>
		public void SupportModesListModified()
		{
			lock (Modes)
			{
				SupportModeCount = Modes.Count;
				ValidateSupportModes();
			}
		}

		[Serializable()]
		public class SupportMode
		{
			/// <summary>
			/// Not stored in XML; ValidateSupportModes gives each mode its list position again.
			/// </summary>
			[XmlIgnore]
			public int SupportModeIndex;

			[XmlArray("SupportModePoints"), XmlArrayItem(typeof(SupportModePoint), ElementName = "SupportModePoint")]
			public List<SupportModePoint> DataPoints { get; set; }

			public SupportMode(int modeIndex)
			{
				DataPoints = new List<SupportModePoint>();
				SupportModeIndex = modeIndex;
			}

			public SupportMode()
			{
				DataPoints = new List<SupportModePoint>();
			}

			/// <summary>
			/// The list is used as given, so later changes to it show up in this mode.
			/// </summary>
			public SupportMode(List<SupportModePoint> supportCurvePoints)
			{
				DataPoints = supportCurvePoints;
			}

			/// <summary>
			/// Add a support mode curve point to this supportmode
			/// </summary>
			/// <param name="curvePoint"></param>
			/// <returns>true if added, false if not added (equal point exists)</returns>
			public bool AddSupportCurvePoint(SupportModePoint curvePoint)
			{
				foreach (SupportModePoint supportModePoint in this.DataPoints)
				{
					// Equality here means the same speed only, so a point with an existing speed
					// but a different power is also rejected.
					if (curvePoint.Equals(supportModePoint))
					{
						 return false;
					}
				}
				this.DataPoints.Add(curvePoint);
				return true;
			}
		}

		[Serializable()]
		public class SupportModePoint : IComparable<SupportModePoint>, ISelravoDatatype
		{
			/// <summary>
			/// Both indexes are left out of XML and are set again from list positions by validation
			/// or by the write loop.
			/// </summary>
			[XmlIgnore]
			public byte SupportModeIndex { get; set; }

			[XmlIgnore]
			public byte PointIndex { get; set; }

			/// <summary>
			/// Speed in km/h
			/// </summary>
			public double SpeedKmH { get; set; }
			/// <summary>
			/// Power in W
			/// </summary>
			public UInt16 Power { get; set; }

			public SupportModePoint(double speedKmH, UInt16 power)
			{
				this.SpeedKmH = speedKmH;
				this.Power = power;
			}

			public SupportModePoint()
			{

			}

			public int CompareTo(SupportModePoint other)
			{
				if (other == null) return 1;
				// Ordering and equality look only at speed; power is not compared.
				if (this.SpeedKmH == other.SpeedKmH) return 0;
				return (this.SpeedKmH > other.SpeedKmH) ? 1 : -1;
			}
			public static bool operator <(SupportModePoint v1, SupportModePoint v2) => v1.CompareTo(v2) < 0;
			public static bool operator >(SupportModePoint v1, SupportModePoint v2) => v1.CompareTo(v2) > 0;
			public static bool operator >=(SupportModePoint v1, SupportModePoint v2) => v1.CompareTo(v2) >= 0;
			public static bool operator <=(SupportModePoint v1, SupportModePoint v2) => v1.CompareTo(v2) <= 0;
			/// <summary>
			/// Two points count as equal when their speeds are equal, whatever their power or
			/// indexes.
			/// </summary>
			public override bool Equals(object obj) => this.CompareTo((SupportModePoint)obj) == 0;
			public override string ToString()
			{
				return String.Format("{0}:{1}", this.SpeedKmH, this.Power);
			}

			/// <summary>
			/// parse bytes to support mode curve points, NOTE: Speed value is updated to 1/10 of a KMH.
			/// </summary>
			/// <param name="data"></param>
			/// <param name="index"></param>
			public void ParseByteArray(byte[] data, int index)
			{
				// The layout is 6 bytes: mode index, point index, speed in tenths of km/h as
				// UInt16, then power in W as UInt16, each in the machine byte order BitConverter
				// uses.
				this.SupportModeIndex = data[index + 0];
				this.PointIndex = data[index + 1];
				UInt16 rawKMH = BitConverter.ToUInt16(data, index + 2);
				// For example, a raw value of 253 becomes 25.3 km/h.
				this.SpeedKmH = rawKMH / 10.0;
				this.Power = BitConverter.ToUInt16(data, index + 4);
			}

			/// <summary>
			/// tranform support mode curvepoint to bytes, NOTE: Speed value is updated to 1/10 of a KMH.
			/// </summary>
			/// <returns></returns>
			public byte[] ToByteArray()
			{
				byte[] result = new byte[6];
				result[0] = this.SupportModeIndex;
				result[1] = this.PointIndex;
				// The cast truncates: 25.37 km/h becomes 253. The 99 km/h cap gives 990, which
				// fits in UInt16.
				Buffer.BlockCopy(BitConverter.GetBytes((UInt16)(this.SpeedKmH * 10)), 0, result, 2, 2);
				Buffer.BlockCopy(BitConverter.GetBytes(this.Power), 0, result, 4, 2);
				return result;
			}

			public void Parse(string value)
			{
				throw new NotSupportedException();
			}

			public string GetDocumentation()
			{
				return "Support mode Curve point";
			}

			public override int GetHashCode()
			{
				int hashCode = 942775642;
				hashCode = hashCode * -1521134295 + this.SupportModeIndex.GetHashCode();
				hashCode = hashCode * -1521134295 + this.PointIndex.GetHashCode();
				hashCode = hashCode * -1521134295 + this.SpeedKmH.GetHashCode();
				hashCode = hashCode * -1521134295 + this.Power.GetHashCode();
				return hashCode;
			}
		}
	}
}
