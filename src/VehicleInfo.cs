/*
 * Holds a vehicle's id plus three attribute values and levels, stored as anti-cheat obscured
 * types. It writes and reads them with a fixed binary layout.
 */
using UnityEngine;

using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;


public class VehicleInfo
{
	public	int		id;
	public 	ObscuredFloat[]	attr	= new ObscuredFloat[3];
	public 	ObscuredInt[]	attrLevel	= new ObscuredInt[3];
	public VehicleInfo( int id )
	{
		this.id			= id;
		for( int i=0; i<this.attrLevel.Length; i++ )
		{
			this.attrLevel[i] = 0;
		}
	}

	public void Save( BinaryWriter bw )
	{
		// The layout is the id, then three interleaved pairs of a double value and an int level: 4
		// + 3*(8+4) = 40 bytes.
		bw.Write( id );
		for (int i=0;i<attr.Length;i++) {
			bw.Write((double)(float)attr[i]);
			bw.Write((int)attrLevel[i]);
		}
	}

	public static VehicleInfo Load( BinaryReader br )
	{
		int id = br.ReadInt32();
		VehicleInfo vehicleInfo = new VehicleInfo(id);

		// Reads exactly three pairs, in the same order Save writes them.
		for (int i=0; i<3; i++) {
			vehicleInfo.attr[i] 	= (float)br.ReadDouble();
			vehicleInfo.attrLevel[i] 	= br.ReadInt32();

		}

		return vehicleInfo;
	}

	public VehicleCfgInfo cfg
	{
		get { return  VehicleManager.instance.GetVehicleInfo( this.id ); }
	}
}
