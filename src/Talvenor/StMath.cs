//=================================================================
//                             include
//=================================================================
using UnityEngine;

namespace Talvenor
{
	//!	TalvenorLib : 数学・算術関数
	/*!	\~Japanese
		@class StMath StMath.cs
		@brief 数学・算術関数クラス
		\ingroup	TalvenorLib
		
		おもに、数学的な関数です
		静的に使うので、インスタンスを生成しないで使います
	*/
	public class StMath
	{
		//=================================================================
		//	private variable
		//=================================================================
		private const float PI	= 3.1415925f;

		//=================================================================
		//	public function (数学 function)
		//=================================================================
		public static float Abs( float value )
		{
			return Mathf.Abs( value );
		}

		//
		//v1から見たv2の角度を求める　　
		//
		public static float getAngle2D( Vector2 v1, Vector2 v2 )
		{
			float dx = v2.x - v1.x;
			float dy = v2.y - v1.y;

			float radianXZ = Mathf.Atan2(dy, dx);
			// Atan2 gives the direction from v1 to v2 in radians, from -π to π, which is converted
			// to degrees: v1 (0,0) and v2 (0,1) give 90.
			float angle = (radianXZ * (180 / PI));
			
			return angle; 
		}

		//球と球の当たり判定
		public static bool checkHitSphereToSphere( Vector3 p1, float r1, Vector3 p2, float r2 )
		{
			//差分を求める
			float dx 	= p1.x - p2.x;
			float dy 	= p1.y - p2.y;
			float dz 	= p1.z - p2.z;
			//半径を求める
			float r 	= r1 + r2;

			//差分の二乗と比べる
			if( ((dx * dx) + (dy * dy) + (dz * dz)) <= (r * r) ){
				return true;
			}
			return false;
		}
	}
}
