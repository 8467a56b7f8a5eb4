/*
 * Two handlers read mount payloads. One stores a mount definition in the shared mMountDesp table
 * by type id, under its lock. The other swaps in a new InterMount on the main character and sets
 * mMount from the payload's last value.
 */
namespace InterMsg
{
	// InterClient: the mounts' definitions (GetMountDesp) into mMountDesp, and the character's mount (mMounts, mMount);
	// a new star or phase raises UPDATE_MOUNT
	public partial class InterClient
	{
		private void netMountDesp(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterMountDef d = new InterMountDef();
			// The fields are read in wire order, so moving or dropping one shifts every field
			// after it.
			d.mType_id = p.Int(0);
			d.mResource_id = p.Int(0);
			d.mGrade = p.Int(0);
			d.mNextExp = p.Int(0);
			d.mAdd_Speed = p.Int(0);
			d.mAdd_hp = p.Int(0);
			d.mAdd_ac = p.Int(0);
			d.mAdd_acmax = p.Int(0);
			d.mAdd_mac = p.Int(0);
			d.mAdd_macmax = p.Int(0);
			d.mAdd_dc = p.Int(0);
			d.mAdd_dcmax = p.Int(0);
			d.mAdd_mc = p.Int(0);
			d.mAdd_mcmax = p.Int(0);
			d.mAdd_sc = p.Int(0);
			d.mAdd_sc_max = p.Int(0);
			d.mAdd_comat_effectiveness = p.Int(0);
			lock (mMountDesp)
			{
				// A definition arriving again for the same type id replaces the earlier one.
				mMountDesp[d.mType_id] = d;
			}
		}

		private void netMount(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterMount m = new InterMount();
			m.mTypeId = p.Int(0);
			m.mIndexId = p.Int(0);
			m.mUExp = p.Int(0);
			InterMount old = mMainCharacter.mMounts;
			mMainCharacter.mMounts = m;
			mMainCharacter.mMount = p.Int(-1);
			// The first mount ever received (old is null) raises nothing, and neither does an
			// update with the same type id, such as an exp change.
			if (old != null && old.mTypeId != m.mTypeId)
				InterClientEvent.Call_UPDATE_MOUNT();
		}
	}
}
