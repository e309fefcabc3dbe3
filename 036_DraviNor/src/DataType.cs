/*
 * Implements scan-driven control blocks: on-delay, accumulating, off-delay and pulse timers, two
 * latches, two edge detectors, up and down counters, and two incremental PID controllers. Each
 * class is tagged FUNCTION_BLOCK, marks its public fields with VAR_INPUT or VAR_OUTPUT, and keeps
 * state in private fields between __Process calls. The timers measure milliseconds from
 * Environment.TickCount, and several reload ET from ST whenever the two differ. The counters copy
 * a non-negative SV into CV on every scan. The PID blocks read previous errors and output from
 * inputs (ErrNextIn, ErrLastIn, YoutIn) and publish the shifted values as outputs.
 */
using System;
using System.Iec61131Lib ;

namespace DraviNor
{
	/// <summary>
	/// While IN is true, ET rises with the clock until it reaches PT, then Q turns true and ET
	/// stays at PT. A false IN clears ET and Q. bLastIn separates edge scans from steady scans.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_TON	//带复位功能的计时器
	{
		[VAR_INPUT("BOOL")]
		public bool		IN									;
		[VAR_INPUT("TIME")]
		public uint		PT									;
		[VAR_INPUT("TIME")]
		public uint		ST									;
		[VAR_OUTPUT("BOOL")]
		public bool		Q									;
		[VAR_OUTPUT("TIME")]
		public uint		ET									;

		/// <summary>
		/// Starts false, so an IN already true on the first call is handled as a rising edge.
		/// </summary>
		private bool		bLastIn			;
		private long		uCurrentTime;
		private long		uBeginTime;
		public  void __Init()
		{
		}
		public  void __Process(  )
		{
			uCurrentTime			=(uint)Environment.TickCount ;
			if (IN != bLastIn)
			{
				bLastIn					=IN ;
				if(IN)
				{
					// With ST already at or above PT, Q is true on the edge itself; ET takes ST
					// here and is clamped to PT on the next steady scan.
					if(ST>=PT)
					{
						ET	=ST;
						Q					=true; 
						uBeginTime			=uCurrentTime;
					}
					else
					{
						if (ET != ST)
						{
							// Backdating uBeginTime by ST makes now minus uBeginTime continue from
							// ST. For example, ST=300 at tick 5000 gives uBeginTime=4700, so if ST
							// is still 300 on a scan 200 ms later, ET reads 500.
							uBeginTime					=uCurrentTime - ST ;
							ET							=ST;
							Q							=false;
						}
						else
						{
							ET					   = ST;
							Q					   = false;
							uBeginTime             = uCurrentTime - ST;
						}
					}
				}
				else 
				{
					// Unlike the steady false-IN path, the falling edge also clears the ST input.
					ET				  =0;
					ST                =0;
					uBeginTime        =uCurrentTime;
					Q                 =false; 
				}
			}
			else			
			{
				if(IN)
				{
					bLastIn					 =IN ;

					if (ST >= PT)
					{
						Q					=true;
						ET					=PT;
						uBeginTime				=uCurrentTime;
					}
					else 
					{
						// Any scan where ST differs from ET rebases the timer so that ET equals
						// ST. ET only advances from the clock on scans where ST already equals ET.
						if ( ET < PT )
						{
							if (ET != ST)
							{
								uBeginTime					=uCurrentTime - ST ;
								ET							=ST;
							}
							else
							{
								ET							=(uint)(uCurrentTime-uBeginTime) ;
							}

							if ((uint)(uCurrentTime - uBeginTime)>=PT)
							{
								ET				=PT ;
								Q				=true ;
							}
							else
							{
								Q				=false ;
							}

						}
						else
						{
							// Once ET has reached PT, Q stays true and ET stays at PT for as long
							// as IN holds.
							Q                 =true;
							ET				  =PT	  ;			  
							uBeginTime        =uCurrentTime;
						}
					}
				}
				else 
				{
					Q                     =false;
					ET				      =0 ;
					bLastIn				  =IN;
					uBeginTime			  =uCurrentTime; 
				}
			}
		}	


	}


    /// <summary>
    /// ET is recomputed as now minus uBeginTime only on scans with IN true, and is left unchanged
    /// while IN is false. uBeginTime moves only on RESET or when ST differs from ET.
    /// </summary>
    [FUNCTION_BLOCK]
	public  class TRU_TON_R						//累加型计时器
	{
		[VAR_INPUT("BOOL")]
		public bool		RESET					;
		[VAR_INPUT("BOOL")]
		public bool		IN						;
		[VAR_INPUT("TIME")]
		public uint		PT						;
		[VAR_INPUT("TIME")]
		public uint 	ST						;
		[VAR_OUTPUT("BOOL")]
		public bool 	Q						;
		[VAR_OUTPUT("TIME")]
		public uint 	ET						;

		private long		uCurrentTime;
		private long		uBeginTime;
		public  void __Init()
		{
		}
		public  void __Process(  )
		{
			uCurrentTime    = (uint)Environment.TickCount ;
			// RESET takes precedence but leaves ST alone, so a nonzero ST reloads ET on the first
			// scan after RESET drops.
			if( RESET )
			{
				ET	        = 0 ;
				Q           = false;
				uBeginTime  = uCurrentTime;
			}
			else
			{
				// Q is decided before this scan's ET update, so it reflects the ET left by the
				// previous call.
				if (ST >= PT || ET >= PT) 
				{ 
					Q =true; 
				} 
				else 
				{ 
					Q =false;
				}

				if(ST!=ET)
				{
					ET           = ST;
					uBeginTime   = uCurrentTime - ST ;
				}

				// Once ET reaches 4294967285 it is no longer recomputed.
				if (IN && (ET < 4294967285))
				{	
					ET = (uint)(uCurrentTime-uBeginTime) ;		
				}
			}
		}
	}


	/// <summary>
	/// While IN is true, Q is true and ET is 0. After IN falls, Q stays true until now minus
	/// uBeginTime reaches PT_old, then Q turns false with ET clamped to PT_old. PT_old is refreshed
	/// from PT at edges and in most steady paths.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_TOF	//带断电脉冲功能的计时器
	{
		[VAR_INPUT("BOOL")]
	    public  bool 	IN 		;
		[VAR_INPUT("TIME")]
		public  uint 	PT 		;
		[VAR_INPUT("TIME")]
		public  uint 	ST 		;
		[VAR_OUTPUT("BOOL")]
		public  bool 	Q		;
		[VAR_OUTPUT("TIME")]
		public	uint 	ET		;

		private bool	bLastIn				;
		private long	uCurrentTime		;
		private long	uBeginTime			;
		/// <summary>
		/// Starts false and becomes true on the first edge or the first scan with IN true; nothing
		/// sets it back to false.
		/// </summary>
		private bool    in_changed			;
		private uint 		PT_old					;
		public  void __Init()
		{
			PT_old = PT;
		}
		public  void __Process(  )
		{
			uCurrentTime			=(uint)Environment.TickCount;
			if(IN != bLastIn)
			{
				bLastIn					=IN;
				if(!IN){
					if(PT_old != PT) PT_old = PT;
					if(ST >= PT_old){
						ET					=ST;
						Q					=false; 
						uBeginTime			=uCurrentTime;
					}
					else{
						if( ET != ST )
						{
							// The delay resumes from ST, so with PT=2000 and ST=500, Q stays true
							// for the remaining 1500 ms.
							uBeginTime			=uCurrentTime - ST ;
							ET					=ST;
							Q					=true; 
						}else{
							ET			        = ST;
							Q			        = true;  
							uBeginTime          = uCurrentTime - ST;
						}
					}
				}
				else{ 
					// A rising edge restarts the block: ET and the ST input are cleared, Q is true
					// and PT_old is refreshed.
					ET						=0  ;
					ST                      =0   ;
					uBeginTime              =uCurrentTime;
					Q                       =true; 
					PT_old					= PT;
				}
				in_changed				=true;
			}
			else{
				if(!IN){
					// Before any edge or true IN has been seen, a differing ST resumes the off
					// delay from ST and sets in_changed, while an equal ST keeps Q false. This
					// startup path returns before the general steady logic.
					if(!in_changed && !bLastIn){
						if(ET!= ST ){
							if(PT_old != PT) PT_old = PT;
							uBeginTime				=uCurrentTime - ST ;
							ET						=ST;
							in_changed				=true;
							if((uint)(uCurrentTime - uBeginTime) >= PT_old)
							{
								ET		=PT_old;
								Q		=false;
							}
							else{
								Q		=true;
							}
						}else{
							uBeginTime				=uCurrentTime ;
							Q						=false;
						}
						return;
					}
					// Once ST reaches PT_old, Q is false and ET is held at PT_old.
					if(ST >= PT_old){
						Q					=false;					
						ET					=PT_old;
						uBeginTime			=uCurrentTime;
					}
					else{
						if(ET < PT_old){
							if(PT_old != PT) PT_old = PT;
							if(ET != ST){
								uBeginTime				=uCurrentTime - ST ;
								ET						=ST;
								in_changed				=true;
							}else{
								ET		                =(uint)(uCurrentTime - uBeginTime) ;
							}
							// For example, ST=0 and PT=2000 at the falling edge give Q true for
							// 2000 ms, then ET=2000 and Q false.
							if((uint)(uCurrentTime - uBeginTime) >= PT_old ){
								ET		=PT_old;
								Q		=false;
							}
							else{
								Q		=true;
							}
						}
						else{
							Q                 =false;
							ET				  =PT_old;
							uBeginTime        =uCurrentTime;
						}
					}
				}else{
					in_changed				=true;
					Q			      = true;
					ET				  = 0 ;
					bLastIn				  = IN;
					uBeginTime			  = uCurrentTime ; 
					PT_old					=PT;

				}
			}
		}
	}


	/// <summary>
	/// A rising IN starts a pulse: Q is true until now minus uBeginTime reaches PT_old. start and
	/// timeup then stay set until IN is false, so holding IN true does not retrigger. A nonzero ST
	/// that differs from ET also starts a pulse, and ST=0 with Q true ends one.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_TP	//脉冲处理
	{
		[VAR_INPUT("BOOL")]
		public bool		IN					;
		[VAR_INPUT("TIME")]
		public uint 	PT					;
		[VAR_INPUT("TIME")]
		public uint 	ST					;
		[VAR_OUTPUT("BOOL")]
		public bool 	Q					;
		[VAR_OUTPUT("TIME")]
		public uint 	ET					;

		private bool			bLastIn				;
		private long			uCurrentTime		;
		private long            t_old				;
		private long			uBeginTime			;
		private long            t_intval			;
		private bool			timeup				;
		private bool			start				;
		/// <summary>
		/// False until the end of the first call. Every branch that reads the inputs requires it,
		/// so bLastIn is not updated on that call, and an IN already true is seen as a rising edge
		/// on the second call.
		/// </summary>
		private bool			run_flag			;
		private uint 			PT_old				;


		public  void __Init()
		{
			uCurrentTime			=(uint)Environment.TickCount ;
			uBeginTime				=uCurrentTime;
			t_old					=uCurrentTime;
		}
		public  void __Process(  )
		{

			uCurrentTime			=(uint)Environment.TickCount ;
			t_intval				=uCurrentTime - t_old;
			t_old					=uCurrentTime;
			if((IN != bLastIn)&& run_flag)
			{
				bLastIn					=IN;
				if(PT!=PT_old) PT_old = PT;
				if(IN && !start && !timeup)
				{
					start					=true;
					// Idle scans set uBeginTime to the scan time, so normally now minus uBeginTime
					// equals t_intval and this test fails. For example, previous scan at 1000 and
					// now 1010 gives 1000+10<1010, which is false. The test holds only when
					// uBeginTime lags by more than one scan.
					if(uBeginTime + t_intval < uCurrentTime && ST == 0)
					{
						timeup         =true;
						start          =false;
						Q              =false;
					}
					uBeginTime				=uCurrentTime;
				}
				else if( start && timeup)
				{
					start					=false;
				}
				else if(start && !timeup && uBeginTime + t_intval < uCurrentTime && ST == 0)
				{
					timeup         =true;
					start          =false;
					Q              =false;
				}
			}
			else
			{
				// Without an IN edge, a change in ST acts as a command: a nonzero ST starts the
				// pulse with Q true, and zero stops a running one.
				if(run_flag){ 
					if( ST != ET){
						if(ST != 0){
							start      =true;
							timeup     =false;
							Q          =true;
						}else
						{
							if( Q)
							{
								start            =false;
								timeup           =false;
								Q                =false;
							}
						}
					}
				}

			}

			if (run_flag && !timeup && start)
			{
				if (ET < PT_old)
				{
					if(PT != PT_old) PT_old = PT;
					if(ST != ET)
					{
						uBeginTime					=uCurrentTime - ST ;
						ET							=ST;
						if(ST==0 && uBeginTime + t_intval < uCurrentTime){
							timeup = true;
							start = false;
							Q     = false;
							uBeginTime					=uCurrentTime;
							return;
						}
					}
					else{	
						ET							=(uint)(uCurrentTime-uBeginTime) ;
					}
					// If Q was true, the pulse ends with ET held at PT_old for one scan and timeup
					// set on the next. If Q never rose, timeup is set now with ET at 0.
					if ((uint)(uCurrentTime-uBeginTime) >= PT_old )
					{
						if( Q )  ET = PT_old;
						else 
						{
							timeup    =true;
							ET		  =0; 
						}
						Q                  =false;
					}
					else
					{
						Q                  =true;
					}
				}
				else
				{
					// Also reached when PT_old is 0, so a zero PT produces no pulse.
					ET				   =0;
					Q                 =false;
					if(PT_old != PT) PT_old = PT;
					uBeginTime        =uCurrentTime;
					timeup		   =true;
				}
			}
			else if(run_flag)
			{
				// Only a false IN releases a finished pulse; this blocks retriggering while IN
				// stays true.
				if(!IN && timeup  )
				{
					start					=false;
					timeup  =false;
				}
				ET				      =0;
				Q                     =false;
				if(PT_old != PT) PT_old = PT;
				uBeginTime			  =uCurrentTime;
			}
			run_flag            =true;

		}
	}


	/// <summary>
	/// RESET1 forces Q1 false and SET alone forces it true. With both false, Q1 is copied from ST1,
	/// so the held state comes from ST1 rather than from Q1 itself.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_RS
	{
		[VAR_INPUT("BOOL")]
		public bool		SET	;
		[VAR_INPUT("BOOL")]
		public bool		RESET1	;	
		[VAR_INPUT("BOOL")]
		public bool		ST1	;	
		
		[VAR_OUTPUT("BOOL")]
		public bool		Q1	;	


		public  void __Init()
		{
		}
		public  void __Process(  )
		{
			if (SET && RESET1) {Q1 = false;} 
			if (SET && !RESET1) { Q1 = true;} 
			if (RESET1) { Q1 = false;}
			if((!SET) && (!RESET1) ) { Q1 = ST1;}	
			
		}
	}


	/// <summary>
	/// Any true SET gives Q1 true and RESET1 alone gives false. With both false, Q1 again copies
	/// ST1.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_SR
	{
		[VAR_INPUT("BOOL")]
		public bool		SET	;
		[VAR_INPUT("BOOL")]
		public bool		RESET1	;	
		[VAR_INPUT("BOOL")]
		public bool		ST1	;	
		
		[VAR_OUTPUT("BOOL")]
		public bool		Q1	;	


		public  void __Init()
		{
		}
		public  void __Process(  )
		{
			if (SET && RESET1)  { Q1 = true;}// RS使用于此正优先
			if (!SET && RESET1) { Q1 = false;}
			if (SET )		    { Q1 = true; }
			if((!SET) && (!RESET1) ) { Q1 = ST1;}	
			
		}
	}
	
	
	/// <summary>
	/// A rising CLK sets Q for one scan unless STLK is true. On the next scan with CLK still true,
	/// Q clears and STLK1 is set, staying true until CLK falls.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_R_TRIG
	{
		[VAR_INPUT("BOOL")]
		public bool		CLK;
		[VAR_INPUT("BOOL")]
		public bool		STLK;
		[VAR_OUTPUT("BOOL")]
		public bool		Q;
		[VAR_OUTPUT("BOOL")]
		public bool		STLK1;
		/// <summary>
		/// Starts true, so a CLK already true on the first call is not an edge; a pulse needs CLK
		/// to go false first.
		/// </summary>
		private bool	bLastIn = true;
		public  void __Init()
		{
		}
		public  void __Process(  )
		{
			if (CLK != bLastIn)
			{
				bLastIn					=CLK ;
				if(CLK)
				{
					// A true STLK at the edge suppresses the pulse, and since Q stays false, STLK1
					// is not set either.
					if(STLK)
					{
					    Q=false;
					}
					else
				    {
					    Q=true; 
				    }
			    
				}
				else 
				{
					STLK1=false;
					Q			      = false;
				}
			}
			else			
			{
				if(CLK&& Q)
				{
					Q				  =false;
					STLK1=true;
				}
				
			}

			
		}	


	}
	
	
	/// <summary>
	/// ClkFlag records that CLK was true. The first false scan after that sets Q to the inverse of
	/// STLK. The following false scan clears Q and sets STLK1, which stays true until CLK is true
	/// again.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_F_TRIG
	{
		[VAR_INPUT("BOOL")]
		public bool		CLK;
		[VAR_INPUT("BOOL")]
		public bool		STLK;
		[VAR_OUTPUT("BOOL")]
		public bool		Q;
		[VAR_OUTPUT("BOOL")]
		public bool		STLK1;
		/// <summary>
		/// Starts false, so a CLK that is false from the first call produces no pulse.
		/// </summary>
		private bool	ClkFlag;
		public  void __Init()
		{
		}
		public  void __Process(  )
		{
			if (CLK)
			{
				ClkFlag		= true;
				Q			= false;
				STLK1=false;
			}

			if((!CLK) && ClkFlag)			
			{
				if(STLK)
				{
					Q=false; 
				}
				else
				{
					Q=true; 
				}
				ClkFlag		=	false;
				return;
			}
			
			
			if((!CLK) && Q == true)
			{
				Q			      = false;
				ClkFlag		      = false;
				STLK1		= true;
			}
		}	
	}

	
	[FUNCTION_BLOCK]
	public  class TRU_CTU
	{
		[VAR_INPUT("BOOL")]
		public bool		CU;
		[VAR_INPUT("BOOL")]
		public bool		RESET;
		[VAR_INPUT("INT")]
		public short	PV;
		[VAR_INPUT("INT")]
		public short	SV;
		[VAR_OUTPUT("BOOL")]
		public bool		Q;
		[VAR_OUTPUT("INT")]
		public short	CV;

		/// <summary>
		/// Set only on a scan with CU and RESET both false. It is cleared by each count, by
		/// reaching PV and by RESET, so a CU held true counts once.
		/// </summary>
		private bool		cuflag		  ;
		private uint		uCurrentTime  ;
		private uint		uLastTime     ;
		private long            t_intval      ;

		public  void __Init()
		{
			cuflag					=false;
			uLastTime				=uCurrentTime;
			CU						=false;
			t_intval                =0;
		}
		public  void __Process(  )
		{
			uCurrentTime	  =(uint)Environment.TickCount ;
			t_intval          =uCurrentTime-uLastTime;
			if (!(CU) && !(RESET))
			{
				cuflag=true;
			}

			if (SV >= 0) 
			{		
				// A non-negative SV replaces CV at the start of every scan, so a count made below
				// is lost on the next call unless SV then equals the new CV or is negative. For
				// example, with SV=4, a count gives CV=5, and the next scan returns CV to 4.
				CV = SV;
			}

			if ((CU)&& (cuflag) && (uCurrentTime > uLastTime) &&(t_intval + uLastTime < uCurrentTime))
			{
				cuflag				  =false;
			}
			if ((CU)&& (cuflag)&& (CV<PV))
			{
				cuflag=false;
				CV	=(short)(CV+1);
			}
			uLastTime                 =uCurrentTime;

			if (CV >= PV)
			{
				cuflag=false;
				Q			 =true;
			}
			else
			{
				Q			 =false;
			}

			// Running last, RESET overrides this scan's count and Q. Counting resumes only after a
			// scan with CU and RESET both false.
			if (RESET)
			{
				CV			      = 0;
				Q			      = false;
				cuflag				  =false;
			}
		}
	}

	
	/// <summary>
	/// Uses the same arming scheme as the up counter. An armed CD subtracts one while CV is above
	/// 0, and Q is true when CV is 0. LOAD, applied last, sets CV to PV and Q false.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_CTD
	{
		[VAR_INPUT("BOOL")]
		public bool		CD;
		[VAR_INPUT("BOOL")]
		public bool		LOAD;
		[VAR_INPUT("INT")]
		public short	PV;
		[VAR_INPUT("INT")]
		public short	SV;
		[VAR_OUTPUT("BOOL")]
		public bool		Q;
		[VAR_OUTPUT("INT")]
		public short	CV;

		private bool		cdflag			;
		private uint    	uCurrentTime	;
		private uint    	uLastTime 		;
		private long            t_intval		;
		public  void __Init()
		{
			cdflag				      = false;
			uLastTime					=uCurrentTime;
			CD						=false;
			t_intval				=uLastTime;
		}
		public  void __Process(  )
		{
			uCurrentTime	 =(uint)Environment.TickCount ;
			t_intval         =uCurrentTime-uLastTime;

			if (!(CD) && !(LOAD))
			{
				cdflag=true;
			}

			// A non-negative SV overwrites CV every scan, so LOAD's value lasts only until the
			// next call unless SV matches it or is negative.
			if (SV >= 0) 
			{		
				CV = SV;
			}

			if ((CD)&& (cdflag) && (uCurrentTime > uLastTime) &&(t_intval + uLastTime  < uCurrentTime))
			{
				cdflag				  =false;
			}

			if ((CD)&& (cdflag)&& (CV>0))
			{
				cdflag=false;
				CV				  -=1;
			}

			uLastTime                 =uCurrentTime;

			if (CV == 0)
			{
				cdflag				  = false;
				Q			 =true;
			}
			else
			{
				Q			 =false;
			}

			if (LOAD)
			{
				CV			      = PV;
				Q			      = false;
				cdflag								  =false;
			}
		}		
	}
	
	
	/// <summary>
	/// INTLCK has priority and forces INTLCKV clamped to LOW..HIGH. AUTO false gives clamped Yman.
	/// Otherwise Yout moves by a computed increment and is clamped. The shift at the end shows
	/// ErrNextIn is the older and ErrLastIn the newer previous error.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_FPID
	{
		[VAR_INPUT("BOOL")]
		public bool		REMOTE;
		[VAR_INPUT("BOOL")]
		public bool		AUTO;
		[VAR_INPUT("BOOL")]
		public bool		DIRECTN;
		[VAR_INPUT("BOOL")]
		public bool		INTLCK;
		[VAR_INPUT("REAL")]
		public float		Tscan;
		[VAR_INPUT("REAL")]
		public float		Yman;
		[VAR_INPUT("REAL")]
		public float		SPR;
		[VAR_INPUT("REAL")]
		public float		SPL;
		[VAR_INPUT("REAL")]
		public float		X;
		[VAR_INPUT("REAL")]
		public float		KP;
		[VAR_INPUT("REAL")]
		public float		TI;
		[VAR_INPUT("REAL")]
		public float		TD;
		[VAR_INPUT("REAL")]
		public float		HIGH;
		[VAR_INPUT("REAL")]
		public float		LOW;
		[VAR_INPUT("REAL")]
		public float		INTLCKV;

		[VAR_OUTPUT("REAL")]
		public float		Yout;
		[VAR_INPUT("REAL")]
		public float		ErrNextIn;
		[VAR_INPUT("REAL")]
		public float		ErrLastIn;
		[VAR_INPUT("REAL")]
		public float		YoutIn;

		[VAR_OUTPUT("REAL")]
		public float		ErrNext;
		[VAR_OUTPUT("REAL")]
		public float		ErrLast;
		[VAR_OUTPUT("REAL")]
		public float		Yout2;

		private float		PID_SP;
		private float		PID_Index;
		private float		PID_ERR_1;
		private float		PID_ERR_2;
		private float		PID_ERR_3;
		private float           PID_Increment;
		private float           KI;
		private float           KD;
		public  void __Init()
		{	
		    	
		}
		public  void __Process(  )
		{					
			// A negative YoutIn keeps the Yout left from the previous call as the base for the
			// increment.
			if(YoutIn >= 0 ){ Yout = YoutIn; Yout2 = Yout;}
			if(INTLCK){//联锁强制
				if(INTLCKV <= LOW){
					Yout = LOW;
				}
				else if (INTLCKV >= HIGH){
					Yout =HIGH;
				}
				else{
					Yout = INTLCKV;
				}
				// In interlock and manual modes both history outputs equal the current error. The
				// interlock branch uses the setpoint from the last scan that set PID_SP.
				PID_ERR_1 = PID_SP - X;
				PID_ERR_2 = PID_SP - X;
				PID_ERR_3 = PID_SP - X;
				ErrNext = PID_ERR_1;
				ErrLast = PID_ERR_2;
				Yout2   = Yout;

			}
			else if (!AUTO)
			{//手动模式
				if(Yman <= LOW){
					Yout = LOW;
				}
				else if (Yman >= HIGH){
					Yout =HIGH;
				}
				else{
					Yout = Yman;
				}

				if(REMOTE)
				{
					PID_SP = SPR;  //设定本次设定值
				}
				else
				{
					PID_SP = SPL;  //设定本次设定值
				}

				PID_ERR_1 = PID_SP - X;
				PID_ERR_2 = PID_SP - X;
				PID_ERR_3 = PID_SP - X;
				ErrNext = PID_ERR_1;
				ErrLast = PID_ERR_2;
				Yout2   = Yout;

			}
			else
			{//非联锁，自动
				if(REMOTE)
				{
					PID_SP = SPR;  //设定本次设定值
				}
				else
				{
					PID_SP = SPL;  //设定本次设定值
				}
				if( DIRECTN )
				{
					PID_Index = -1; 
				}
				else
				{
					PID_Index = 1; 
				}

				PID_ERR_3 = PID_SP - X;
				PID_ERR_1 = ErrNextIn;
				PID_ERR_2 = ErrLastIn;
				//计算出新的ki kd
				if(TI>0 && Tscan > 0)
				{
					KI = KP * (Tscan/TI);
					KD = KP * (TD/Tscan);
					// With KP=2, Tscan=1, TI=10 and TD=0, KI=0.2 and KD=0. With ErrLastIn=1 and a
					// current error of 3, the increment is 2*2+0.2*3=4.6, or -4.6 with DIRECTN.
					PID_Increment = PID_Index * (KP * (PID_ERR_3 - PID_ERR_2) + 
																			KI * PID_ERR_3 + 
																			KD * (PID_ERR_3 - 2 * PID_ERR_2 + PID_ERR_1 ));  //增量计算，不用位置式是避免
					Yout = Yout + PID_Increment ;
				}
				else if( Tscan>0)
				{
					KI = 0;
					PID_Increment = PID_Index * (KP * (PID_ERR_3 - PID_ERR_2));
					Yout = Yout + PID_Increment ;
				}
				else
				{
					// Without a positive Tscan, the increment is KP times the current error, and
					// Yout is then kept between LOW and PID_SP.
					PID_Increment = PID_Index * (KP * PID_ERR_3);
					Yout = Yout + PID_Increment ;
					if (Yout < PID_SP)
					{
				    		if (Yout > LOW )
							Yout = Yout; 
						else 
							Yout = LOW;   
					}
					else 
				   	{	
				    		Yout = PID_SP;  
					}
				}


				// After the shift, ErrNext leaves as the incoming ErrLastIn and ErrLast leaves as
				// this scan's error.
				PID_ERR_1 = PID_ERR_2; //准备迭代计算，当前误差变被误差
				PID_ERR_2 = PID_ERR_3;
				//输出限幅
				if (Yout < HIGH)
				{
					if (Yout > LOW)
						Yout = Yout; 
					else 
						Yout = LOW;   
				}
				else 
				{	
					Yout = HIGH;  
				}

				ErrNext = PID_ERR_1;
				ErrLast = PID_ERR_2;
				Yout2 = Yout;
			}
		}
	}

	
	/// <summary>
	/// AUTO selects control. Otherwise Yout is Yman, unclamped, and the history is zeroed. INTLCK
	/// is checked afterwards and overrides either mode with INTLCKV, also unclamped.
	/// </summary>
	[FUNCTION_BLOCK]
	public  class TRU_FPID_PRO
	{
		[VAR_INPUT("BOOL")]
		public bool		REMOTE;
		[VAR_INPUT("BOOL")]
		public bool		AUTO;
		[VAR_INPUT("BOOL")]
		public bool		DIRECTN;
		[VAR_INPUT("BOOL")]
		public bool		INTLCK;
		[VAR_INPUT("REAL")]
		public float		Yman;
		[VAR_INPUT("REAL")]
		public float		SPR;
		[VAR_INPUT("REAL")]
		public float		SPL;
		[VAR_INPUT("REAL")]
		public float		PV;
		[VAR_INPUT("REAL")]
		public float		KP;
		[VAR_INPUT("REAL")]
		public float		TI;
		[VAR_INPUT("REAL")]
		public float		TD;
		[VAR_INPUT("REAL")]
		public float		HIGH;
		[VAR_INPUT("REAL")]
		public float		LOW;
		[VAR_INPUT("REAL")]
		public float		INTLCKV;

		[VAR_INPUT("REAL")]
		public float		ERRsml;
		[VAR_INPUT("REAL")]
		public float		ERRmid;
		[VAR_INPUT("REAL")]
		public float		ERRbig;
		[VAR_INPUT("REAL")]
		public float		ERRMax;
		[VAR_INPUT("REAL")]
		public float		ERRdead;

		[VAR_OUTPUT("REAL")]
		public float		Yout;
		[VAR_INPUT("REAL")]
		public float		ErrNextIn;
		[VAR_INPUT("REAL")]
		public float		ErrLastIn;
		[VAR_INPUT("REAL")]
		public float		YoutIn;

		[VAR_OUTPUT("REAL")]
		public float		ErrNext;
		[VAR_OUTPUT("REAL")]
		public float		ErrLast;
		[VAR_OUTPUT("REAL")]
		public float		Yout2;

		private float		PID_SP;
		private float		PID_Index;
		private float		PID_ERR_1;
		private float		PID_ERR_2;
		private float		PID_ERR_3;
		private float           ABS_ERR;
        private float           KI_Index;
		private float           PID_Increment;

		public  void __Init()
		{
			
		}
		public  void __Process(  )
		{
			if(YoutIn >= 0){ Yout = YoutIn; Yout2 = Yout;}
			if (AUTO)	//从动模式，调节器动作
			{	
				if(REMOTE)
				{
					PID_SP = SPR;  //设定本次设定值
				}
				else
				{
					PID_SP = SPL;  //设定本次设定值
				}
			
				if( DIRECTN )
				{
					PID_Index = -1; 
				}
				else
				{
					PID_Index = 1; 
				}

				PID_ERR_3 = PID_SP - PV;
				PID_ERR_1 = ErrNextIn;
				PID_ERR_2 = ErrLastIn;
                
                // KI_Index falls from 1 to 0 as the error size goes from ERRsml to ERRbig. For
                // example, ERRsml=2, ERRbig=10 and an error of 6 give (10-6)/(10-2)=0.5. If ERRbig
                // is not above ERRsml, the weight is 1 up to ERRsml and 0 beyond.
                ABS_ERR   = (PID_ERR_3>=0) ? PID_ERR_3:(-1)*PID_ERR_3 ;
                if (ERRbig > ERRsml)
                {
                    if (ABS_ERR < ERRbig)
                    {
                        if (ABS_ERR > ERRsml)
                        {
                            KI_Index = (ERRbig - ABS_ERR)/(ERRbig - ERRsml);
                        }
                        else
                        {
                            KI_Index = 1;
                        }
                    }
                    else
                    {
                        KI_Index = 0;
                    }
                }
                else
                {
                    if (ABS_ERR > ERRsml)
                    {
                        KI_Index = 0;
                    }
                    else
                    {
                        KI_Index = 1;
                    }
                }
                // Inside the dead band nothing is written, so ErrNext, ErrLast and Yout keep their
                // previous values, apart from any YoutIn copy made above.
                if (ABS_ERR <= ERRdead)
                {
                }
                else
                {
                    // At or beyond ERRMax the output jumps to a limit. A negative error drives
                    // HIGH with DIRECTN and LOW without it; a positive error does the opposite.
                    if (ABS_ERR >= ERRMax)
                    {
                        PID_ERR_1 = PID_ERR_2; //准备迭代计算，当前误差变被误差
				        PID_ERR_2 = PID_ERR_3; 

                        if (PID_ERR_3 < 0)
                        {
                            if (DIRECTN)
                            {
                                Yout = HIGH;
                            }
                            else
                            {
                                Yout = LOW;
                            }
                        }
                        else
                        {
                            if (DIRECTN)
                            {
                                Yout = LOW;
                            }
                            else
                            {
                                Yout = HIGH;
                            }
                        }   		
				        
				        ErrNext = PID_ERR_1;
				        ErrLast = PID_ERR_2;
				        Yout2   = Yout;
                    }
                    else
                    {
				        // Unlike TRU_FPID, TI and TD serve directly as the integral and derivative
				        // gains, and the integral term is scaled by KI_Index.
				        PID_Increment = PID_Index * (KP * (PID_ERR_3 - PID_ERR_2) + 
						        				        TI * KI_Index * PID_ERR_3 + 
							        			        TD * (PID_ERR_3 - 2 * PID_ERR_2 + PID_ERR_1 ));  //增量计算，不用位置式是避免突变
				        PID_ERR_1 = PID_ERR_2; //准备迭代计算，当前误差变被误差
				        PID_ERR_2 = PID_ERR_3;

				        Yout = Yout +  PID_Increment ;	

        				//输出限幅
				        if (Yout < HIGH)
				        {
					        if (Yout > LOW)
						        Yout = Yout; 
					        else 
						        Yout = LOW;   
				        }
				        else 
				        {	
					        Yout = HIGH;  
				        }
				
				        ErrNext = PID_ERR_1;
				        ErrLast = PID_ERR_2;
				        Yout2   = Yout;
                    }
                }
			}
			else
			{
				Yout = Yman;
				PID_ERR_1 = 0;
				PID_ERR_2 = 0;
				PID_ERR_3 = 0;
				ErrNext = PID_ERR_1;
				ErrLast = PID_ERR_2;
				Yout2   = Yout;
			}
			
 			if (INTLCK) //联锁信号
		 	{
				Yout = INTLCKV;
				PID_ERR_1 = 0;
				PID_ERR_2 = 0;
				PID_ERR_3 = 0;
				ErrNext = PID_ERR_1;
				ErrLast = PID_ERR_2;
				Yout2   = Yout;
		 	}
		}
	}
}
