/*
 * Declares the state of an address book demo built on NPDisabledFeatureDemo: column width, a 150
 * row height, a 50-contact render cap, contacts, their pictures and a scroll view.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Demo;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Fields
		
		private 	float						m_eachColumnWidth;
		
		private		float						m_eachRowHeight				= 150f;
		
		private		int							m_maxContactsToRender		= 50;

		private 	AddressBookContact[]		m_contactsInfo;
		
		private		Texture[]					m_contactPictures;

		private		GUIScrollView 				m_contactsScrollView;
		
		#endregion
	}
}
