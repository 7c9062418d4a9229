using System;

using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Modeling.Orienteering;


namespace AlreRo.Application.Actions
{
	//
	// Enum: CourseChange
	//
	public enum CourseChange
	{
		/// <summary>
		/// Direction the heading turned compared with the previous step.
		/// </summary>
		NoChange,
		Port,
		Starboard
	}



	//
	// Enum: MovingChange
	//
	// Reason:	Describes the kind of change that takes place as far as 
	//			moving: whether the ship has stopped or started moving.
	//
	public enum MovingChange
	{
		NoChange,
		Stopped,
		Started
	}
	


	//
	//  Struct: StepChange
	//
	public struct StepChange
	{   
		//  Member: course
		//
		public double						courseDegrees;
            
		//  Member: DCourse
		//
		public double						dCourseDegrees;

		//  Member: courseChanged
		//  Reason: Has the course been changed from ealier?
		public bool							courseChanged;

		//  Member: stopped
		//
		public bool							stopped;

		//	Member: movingChange
		//	Reason: Has the ship started or stopped moving.  Think
		//			of this is as a "switch"
		public MovingChange					movingChange;

		//	Member: courseChange
		//	Reasone: Has the course changed to port or starboard.  Think
		//			 of it as a "switch"
		public CourseChange					courseChange;

		
		//  Member: speedKMPerHour
		//
		public double						speedKilometersPerHour;
				
		//  Member: DSpeedKMPerHour
		//
		public double						dSpeedKilometersPerHour;


		//  Member: DDistanceMeters
		//
		public double						dDistanceMeters;




		//  Member: Time
		//
		public DateTime						time;

                
		//  Member: DTimeSeconds
		//
		public double						dTimeSeconds;
            

		//  Member: Step
		//
		public Step							step;
	}
}
