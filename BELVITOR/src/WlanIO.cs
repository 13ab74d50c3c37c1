using System;
using System.Runtime.InteropServices;

namespace BELVITOR
{
	// Help: http://msdn2.microsoft.com/en-us/library/ms706759.aspx

	public class WlanIO
	{
		/// <summary>
		/// Client version constant to pass as clientVersion to WlanOpenHandle.
		/// </summary>
		[CLSCompliant(false)]
		public const uint WLAN_CLIENT_VERSION_LONGHORN = 2;

		[CLSCompliant(false)]
		public const uint WLAN_CLIENT_VERSION_XP_SP2 = 1;

		/// <summary>
		/// A return of zero means success. negotiatedVersion receives the version the service
		/// agreed to, and clientHandle receives the handle that every other call in this class
		/// needs.
		/// </summary>
		[CLSCompliant(false)]
		[DllImport("wlanapi.dll", EntryPoint = "WlanOpenHandle")]
		public static extern int WlanOpenHandle(
			[In(), Out()]uint clientVersion,
			[In(), Out()]IntPtr pReserved,
			[In(), Out()]ref uint negotiatedVersion,
			[In(), Out()]ref IntPtr clientHandle);

		/// <summary>
		/// On success, ppInterfaceList points to a list the native side allocates. Release it with
		/// WlanFreeMemory, not with Marshal.FreeHGlobal.
		/// </summary>
		[CLSCompliant(false)]
		[DllImport("Wlanapi")]
		public static extern uint WlanEnumInterfaces(
			 [In()]IntPtr hClientHandle,
			 IntPtr pReserved,
			 ref IntPtr ppInterfaceList);

		/// <summary>
		/// Frees buffers returned through WlanEnumInterfaces and WlanQueryInterface. Call it once
		/// per returned pointer, after the data has been copied out.
		/// </summary>
		[CLSCompliant(false)]
		[DllImport("wlanapi.dll")]
		public static extern void WlanFreeMemory(
			IntPtr pMemory);

		/// <summary>
		/// OpCode decides what ppData points to, and pdwDataSize receives its size in bytes. The
		/// buffer is owned natively and must be released with WlanFreeMemory.
		/// </summary>
		[CLSCompliant(false)]
		[DllImport("Wlanapi")]
		public static extern uint WlanQueryInterface(
			[In()]IntPtr hClientHandle,
			[In()]ref Guid pInterfaceGuid,
			WLAN_INTF_OPCODE OpCode,
			IntPtr pReserved,
			out uint pdwDataSize,
			ref IntPtr ppData,
			IntPtr pWlanOpcodeValueType);

		/// <summary>
		/// Closes a handle from WlanOpenHandle. The handle must not be used after this call.
		/// </summary>
		[CLSCompliant(false)]
		[DllImport("wlanapi.dll")]
		public static extern int WlanCloseHandle(
			[In(), Out()]IntPtr clientHandle,
			[In(), Out()]IntPtr pReserved);

		/// <summary>
		/// The field order must match the native layout. Because CharSet is Unicode, SizeConst 256
		/// means 256 two-byte characters, so the description takes 512 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct WLAN_INTERFACE_INFO
		{
			/// <summary>
			/// A value that specifies the GUID of the interface.
			/// </summary>
			public Guid InterfaceGuid;

			/// <summary>
			/// A NULL-terminated Unicode string that contains a description of the interface. Examples are "Linksys Model 120 Wireless USB Adapter" or "Linksys Model WPC54GS Wireless-G Adapter".
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string strInterfaceDescription;

			/// <summary>
			/// A value that specifies the current state of the interface.
			/// </summary>
			public WLAN_INTERFACE_STATE isState;
		}

		/// <summary>
		/// The WLAN_INTERFACE_STATE enumeration type defines the state of a wireless interface.
		/// </summary>
		public enum WLAN_INTERFACE_STATE
		{
			/// <summary>
			/// The interface is not ready to operate.
			/// </summary>
			wlan_interface_state_not_ready,
			/// <summary>
			/// The interface is connected to a network.
			/// </summary>
			wlan_interface_state_connected,
			/// <summary>
			/// The interface is the first node in an ad hoc network. No peer has connected.
			/// </summary>
			wlan_interface_state_ad_hoc_network_formed,
			/// <summary>
			/// The interface is disconnecting from the current network.
			/// </summary>
			wlan_interface_state_disconnecting,
			/// <summary>
			/// The interface is not connected to any network.
			/// </summary>
			wlan_interface_state_disconnected,
			/// <summary>
			/// The interface is attempting to associate with a network.
			/// </summary>
			wlan_interface_state_associating,
			/// <summary>
			/// Auto configuration is discovering settings for the network.
			/// </summary>
			wlan_interface_state_discovering,
			/// <summary>
			/// The interface is in the process of authenticating.
			/// </summary>
			wlan_interface_state_authenticating
		}


		/// <summary>
		/// The WLAN_CONNECTION_ATTRIBUTES structure defines connection attributes for a Wireless LAN connection.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct WLAN_CONNECTION_ATTRIBUTES
		{
			/// <summary>
			/// A value that specifies the state of the interface.
			/// </summary>
			public WLAN_INTERFACE_STATE isState;

			/// <summary>
			/// A value that specifies the mode for the wireless connection.
			/// </summary>
			public WLAN_CONNECTION_MODE wlanConnectionMode;

			/// <summary>
			/// A WCHAR string that contains the name of the profile used for the wireless connection. If this value is NULL, this member is ignored.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string strProfileName;

			/// <summary>
			/// A WLAN_ASSOCIATION_ATTRIBUTES structure that contains the attributes of a wireless LAN association.
			/// </summary>
			public WLAN_ASSOCIATION_ATTRIBUTES wlanAssociationAttributes;

			/// <summary>
			/// A WLAN_SECURITY_ATTRIBUTES structure that contains the security information of the wireless LAN connection.
			/// </summary>
			public WLAN_SECURITY_ATTRIBUTES wlanSecurityAttributes;
		}

		/// <summary>
		/// The WLAN_ASSOCIATION_ATTRIBUTES structure defines the attributes of a Wireless LAN association.
		/// </summary>
		public struct WLAN_ASSOCIATION_ATTRIBUTES
		{
			/// <summary>
			/// A DOT11_SSID structure that contains the SSID of the association.
			/// </summary>
			public DOT11_SSID dot11Ssid;

			/// <summary>
			/// A DOT11_BSS_TYPE enumeration value that indicates the BSS network type of the association.
			/// </summary>
			public DOT11_BSS_TYPE dot11BssType;

			/// <summary>
			/// An array of bytes that contains the 802.11 MAC address of the association.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public byte[] dot11Bssid;

			/// <summary>
			/// A DOT11_PHY_TYPE enumeration value that indicates the PHY (physical layer) type of the association.
			/// </summary>
			public DOT11_PHY_TYPE dot11PhyType;

			/// <summary>
			/// The index of the PHY type of the association. If dot11PhyType is the value dot11_phy_type_IHV_start or dot11_phy_type_IHV_end, then this member is the index of the vendor-specific PHY.
			/// </summary>
			[CLSCompliant(false)]
			public uint uDot11PhyIndex;

			/// <summary>
			/// An integer from 0 to 100 that indicates the wireless link quality. To get the wireless link quality from a hardware vendor, use the OID_GEN_LINK_QUALITY code in the NDIS generic management information document (NDIS 5.2). Typically, the wireless link quality returned from the hardware vendor ranges from 0 to 155, in which 0-3 indicates link quality at Level 0, 4-7 indicates link quality at Level 1, and so on.
			/// </summary>
			[CLSCompliant(false)]
			public uint wlanSignalQuality;

			/// <summary>
			/// The rate of receiving data, in kilobits per second (Kbps).
			/// </summary>
			[CLSCompliant(false)]
			public uint ulRxRate;

			/// <summary>
			/// The transmitted data rate, in Kbps.
			/// </summary>
			[CLSCompliant(false)]
			public uint ulTxRate;
		}

		/// <summary>
		/// The WLAN_SECURITY_ATTRIBUTES structure defines the security attributes of an association.
		/// </summary>
		public struct WLAN_SECURITY_ATTRIBUTES
		{
			/// <summary>
			/// true if security is enabled for the association; otherwise, false.
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool bSecurityEnabled;

			/// <summary>
			/// true if IEEE 802.1X is enabled for the association; otherwise, false.
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool bOneXEnabled;

			/// <summary>
			/// A value that indicates the 802.11 authentication algorithm used to connect to the 
			/// wireless node. If bSecurityEnabled is false for this association, this member is set
			/// to DOT11_AUTH_ALGO_80211_OPEN.
			/// </summary>
			public DOT11_AUTH_ALGORITHM dot11AuthAlgorithm;

			/// <summary>
			/// A value that indicates the 802.11 cipher algorithm used to connect the node. 
			/// If bSecurityEnabled is false for this association, this member is set to DOT11_CIPHER_ALGO_NONE.
			/// </summary>
			public DOT11_CIPHER_ALGORITHM dot11CipherAlgorithm;
		}

		/// <summary>
		/// The SSID field is a fixed 32-byte block. Only the first uSSIDLength bytes are
		/// meaningful, and a length of 0 means the SSID is unknown.
		/// </summary>
		public struct DOT11_SSID
		{
			/// <summary>
			/// The length, in bytes, of the SSID. If the SSID is not known, this member is zero.
			/// </summary>
			[CLSCompliant(false)]
			public uint uSSIDLength;

			/// <summary>
			/// The SSID of the 802.11 network. If the Length member is zero, the SSID is not known.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			// translated from UCHAR ucSSID[32];
			public string ucSSID;
		}

		/// <summary>
		/// These numbers must match the native enumeration, because values are marshalled as plain
		/// integers. Do not renumber or reorder them.
		/// </summary>
		public enum DOT11_PHY_TYPE
		{
			/// <summary>
			/// Zero is the value a zero-filled structure reads back as.
			/// </summary>
			dot11_phy_type_unknown = 0,
			dot11_phy_type_any = 0,
			dot11_phy_type_fhss = 1,
			dot11_phy_type_dsss = 2,
			dot11_phy_type_irbaseband = 3,
			dot11_phy_type_ofdm = 4,
			dot11_phy_type_hrdsss = 5,
			dot11_phy_type_erp = 6,
			dot11_phy_type_ht = 7,
			/// <summary>
			/// Values 0x80000000 and 0xFFFFFFFF bound the vendor-specific range. For these, uDot11PhyIndex
			/// identifies the vendor PHY.
			/// </summary>
			dot11_phy_type_IHV_start = unchecked((int)0x80000000),
			dot11_phy_type_IHV_end = -1
		}

		/// <summary>
		/// The DOT11_BSS_TYPE enumeration type defines the basic service set (BSS) type.
		/// </summary>
		public enum DOT11_BSS_TYPE
		{
			/// <summary>
			/// Infrastructure.
			/// </summary>
			dot11_BSS_type_infrastructure = 1,
			/// <summary>
			/// Independent.
			/// </summary>
			dot11_BSS_type_independent = 2,
			/// <summary>
			/// Any BSS type.
			/// </summary>
			dot11_BSS_type_any = 3
		}

		/// <summary>
		/// The members are numbered implicitly from 0 to 5 in declaration order. Inserting or
		/// reordering a member shifts every value after it.
		/// </summary>
		public enum WLAN_CONNECTION_MODE
		{
			/// <summary>
			/// A profile will be used to make the connection.
			/// </summary>
			wlan_connection_mode_profile,

			/// <summary>
			/// A temporary profile will be used to make the connection.
			/// </summary>
			wlan_connection_mode_temporary_profile,

			/// <summary>
			/// Secure discovery will be used to make the connection.
			/// </summary>
			wlan_connection_mode_discovery_secure,

			/// <summary>
			/// Unsecure discovery will be used to make the connection.
			/// </summary>
			wlan_connection_mode_discovery_unsecure,

			/// <summary>
			/// Connection autoconf will be used to make the connection.
			/// </summary>
			wlan_connection_mode_auto,

			/// <summary>
			/// Invalid connection mode
			/// </summary>
			wlan_connection_mode_invalid
		};

		/// <summary>
		/// These are single-bit flags meant to be combined with bitwise OR. For example,
		/// HiddenNetwork | AdhocJoinOnly equals 0x3.
		/// </summary>
		public enum WlanConnectionFlags
		{
			HiddenNetwork = 0x00000001,
			AdhocJoinOnly = 0x00000002,
			IgnorePrivacyBit = 0x00000004,
			EapolPassthrough = 0x00000008
		}

		/// <summary>
		/// The numbering matches the native DOT11 values. Values from IHV_START to IHV_END form a
		/// vendor range that is written as negative integers.
		/// </summary>
		public enum DOT11_AUTH_ALGORITHM
		{
			/// <summary>
			/// Open system authentication.
			/// </summary>
			DOT11_AUTH_ALGO_80211_OPEN = 1,
			/// <summary>
			/// Shared key authentication. Shared key authentication binds a user to a specific AP.
			/// </summary>
			DOT11_AUTH_ALGO_80211_SHARED_KEY = 2,
			/// <summary>
			/// WPA authentication. WPA authentication is a U.S. government standard.
			/// </summary>
			DOT11_AUTH_ALGO_WPA = 3,
			/// <summary>
			/// WPA preshared key use. The user enters a passphrase when setting up the WLAN connection.
			/// </summary>
			DOT11_AUTH_ALGO_WPA_PSK = 4,
			/// <summary>
			/// No authentication is performed. WPA none mode is used to ensure that data, when sent through a wireless connection, is encrypted but it does not provide adequate data origin authentication.
			/// </summary>
			DOT11_AUTH_ALGO_WPA_NONE = 5,
			/// <summary>
			/// RSNA is a strong authentication method that uses TKIP or AES key creation.
			/// </summary>
			DOT11_AUTH_ALGO_RSNA = 6,
			/// <summary>
			/// PSK is used instead of a certificate or a smart card for RSNA. The user enters a passphrase when setting up the WLAN connection to generate a shared secret key.
			/// </summary>
			DOT11_AUTH_ALGO_RSNA_PSK = 7,
			/// <summary>
			/// Equivalent to DOT11_AUTH_ALGO_IHV_START.
			/// </summary>
			DOT11_AUTH_ALGO_IHV_START = unchecked((int)0x80000000),
			/// <summary>
			/// As an int, -1 has the same bits as 0xFFFFFFFF, the top of the vendor range that
			/// starts at 0x80000000.
			/// </summary>
			DOT11_AUTH_ALGO_IHV_END = -1
		}

		/// <summary>
		///  The DOT11_CIPHER_ALGORITHM enumeration type defines the IEEE 802.11 cipher algorithms.
		/// </summary>
		public enum DOT11_CIPHER_ALGORITHM
		{
			/// <summary>
			///  The cipher algorithm is not enabled.
			/// </summary>
			DOT11_CIPHER_ALGO_NONE = 0x00,
			/// <summary>
			///  The cipher algorithm is the 40-bit Wired Equivalent Privacy (WEP) algorithm.
			/// </summary>
			DOT11_CIPHER_ALGO_WEP40 = 0x01,
			/// <summary>
			///  The cipher algorithm is the Temporal Key Integrity Protocol (TKIP) algorithm 
			///  defined by the IEEE 802.11i standard.
			/// </summary>
			DOT11_CIPHER_ALGO_TKIP = 0x02,
			/// <summary>
			///  The cipher algorithm is the Counter Mode-Cipher Block Chaining Message Authentication 
			///  Code Protocol (CCMP) algorithm. CCMP is based on the Advanced Encryption 
			///  Standard (AES) and is defined by the IEEE 802.11i standard.
			/// </summary>
			DOT11_CIPHER_ALGO_CCMP = 0x04,
			/// <summary>
			///  The cipher algorithm is the 104-bit Wired Equivalent Privacy (WEP) algorithm.
			/// </summary>
			DOT11_CIPHER_ALGO_WEP104 = 0x05,
			/// <summary>
			/// The use of group key is specified.
			/// </summary>
			DOT11_CIPHER_ALGO_WPA_USE_GROUP = 0x100,
			/// <summary>
			/// Same as DOT11_CIPHER_ALGO_WPA_USE_GROUP.
			/// </summary>
			DOT11_CIPHER_ALGO_RSN_USE_GROUP = 0x100,
			/// <summary>
			/// The cipher algorithm is the Wired Equivalent Privacy (WEP) algorithm. However, the Microsoft Native Wifi implementation does not support the actual cipher used for the connection. To retrieve the actual cipher, the caller needs to parse the pRSNIE member of the DOT11_ASSOCIATION_INFO structure.
			/// </summary>
			DOT11_CIPHER_ALGO_WEP = 0x101,
			/// <summary>
			///  Equivalent to the value of DOT11_CIPHER_ALGO_IHV_START.
			/// </summary>
			DOT11_CIPHER_ALGO_IHV_START = unchecked((int)0x80000000),
			/// <summary>
			/// As with the auth algorithms, -1 stands for 0xFFFFFFFF, the top of the vendor cipher
			/// range.
			/// </summary>
			DOT11_CIPHER_ALGO_IHV_END = -1
		}

		/// <summary>
		/// The WLAN_INFO_LIST structure contains an array of WLAN_INTERFACE_INFO structures.
		/// </summary>
		public struct WLAN_INTERFACE_INFO_LIST
		{
			/// <summary>
			/// The number of items in the InterfaceInfo array.
			/// </summary>
			public int dwNumberofItems;
			/// <summary>
			/// The index (zero-based) of the current item in the InterfaceInfo array.
			/// </summary>
			public int dwIndex;
			/// <summary>
			/// An array of WLAN_INTERFACE_INFO structures.
			/// </summary>
			public WLAN_INTERFACE_INFO[] InterfaceInfo;

			/// <summary>
			/// Copies the list WlanEnumInterfaces returned (two 32-bit counts, then the items) out of native
			/// memory, so it stays readable after WlanFreeMemory.
			/// </summary>
			public WLAN_INTERFACE_INFO_LIST(IntPtr ppInterfaceList)
			{
				dwNumberofItems = Marshal.ReadInt32(ppInterfaceList, 0);
				dwIndex = Marshal.ReadInt32(ppInterfaceList, 4);
				InterfaceInfo = new WLAN_INTERFACE_INFO[dwNumberofItems];
				for (int i = 0; i < dwNumberofItems; i++)
				{
					IntPtr pItem = new IntPtr(ppInterfaceList.ToInt64() + 8 + i * Marshal.SizeOf(typeof(WLAN_INTERFACE_INFO)));
					InterfaceInfo[i] = (WLAN_INTERFACE_INFO)Marshal.PtrToStructure(pItem, typeof(WLAN_INTERFACE_INFO));
				}
			}
		}

		/// <summary>
		/// Opcodes that relate to WLAN interface attributes.
		/// </summary>
		public enum WLAN_INTF_OPCODE
		{
			/// <summary>
			/// Starting boundary of AutoConf opcodes.
			/// </summary>
			wlan_intf_opcode_autoconf_start = 0x000000000,
			/// <summary>
			/// An indication of whether automatic configuration is enabled on the specified interface. A value of TRUE indicates that auto conf is enabled; otherwise, FALSE.
			/// </summary>
			wlan_intf_opcode_autoconf_enabled,
			/// <summary>
			/// An indication of whether background scan is enabled on the specified interface. A value of TRUE indicates that background scan is enabled; otherwise, FALSE.
			/// </summary>
			wlan_intf_opcode_background_scan_enabled,
			/// <summary>
			/// An indication of whether media streaming mode is enabled on the specified interface. A value of TRUE indicates that media streaming mode is enabled; otherwise, FALSE. Media streaming mode optimizes applications such as Internet audio and video.
			/// </summary>
			wlan_intf_opcode_media_streaming_mode,
			/// <summary>
			/// The radio state of the interface.
			/// </summary>
			wlan_intf_opcode_radio_state,
			/// <summary>
			/// The basic service set (BSS) type that the wireless adapter will connect to.
			/// </summary>
			wlan_intf_opcode_bss_type,
			/// <summary>
			/// The state of the interface.
			/// </summary>
			wlan_intf_opcode_interface_state,
			/// <summary>
			/// The current connection.
			/// </summary>
			wlan_intf_opcode_current_connection,
			/// <summary>
			/// Indicates the channel number.
			/// </summary>
			wlan_intf_opcode_channel_number,

			/// <summary>
			/// Indicates supported infrastructure authentication and cipher pairs.
			/// </summary>
			wlan_intf_opcode_supported_infrastructure_auth_cipher_pairs,
			/// <summary>
			/// Indicates supported ad hoc authentication and cipher pairs.
			/// </summary>
			wlan_intf_opcode_supported_adhoc_auth_cipher_pairs,
			/// <summary>
			/// Indicates supported country or region strings.
			/// </summary>
			wlan_intf_opcode_supported_country_or_region_string_list,
			/// <summary>
			/// Indicates the current operation mode.
			/// </summary>
			wlan_intf_opcode_current_operation_mode,
			/// <summary>
			/// Indicates whether the hosted network is supported. A value of true is supported; a value of false is not supported.
			/// </summary>
			wlan_intf_opcode_supported_safe_mode,
			/// <summary>
			/// Certified.
			/// </summary>
			wlan_intf_opcode_certified_safe_mode,
			/// <summary>
			/// End of the AutoConf opcode boundary.
			/// </summary>
			wlan_intf_opcode_autoconf_end = 0x0fffffff,

			/// <summary>
			/// Starting boundary of the MSM opcodes.
			/// </summary>
			wlan_intf_opcode_msm_start = 0x10000100,
			/// <summary>
			/// The connection statistics of the interface.
			/// </summary>
			wlan_intf_opcode_statistics,
			/// <summary>
			/// The received signal strength indication (RSSI) of the wireless interface.
			/// </summary>
			wlan_intf_opcode_rssi,
			/// <summary>
			/// End of the MSM opcode boundary.
			/// </summary>
			wlan_intf_opcode_msm_end = 0x1fffffff,

			/// <summary>
			/// Starting boundary of the security opcode array.
			/// </summary>
			wlan_intf_opcode_security_start = 0x20010000,
			/// <summary>
			/// End of the security opcode array.
			/// </summary>
			wlan_intf_opcode_security_end = 0x2fffffff,

			/// <summary>
			/// Starting boundary of the Independent hardware vendor (IHV) service opcode array.
			/// </summary>
			wlan_intf_opcode_ihv_start = 0x30000000,
			/// <summary>
			/// End of the IHV service opcode array.
			/// </summary>
			wlan_intf_opcode_ihv_end = 0x3fffffff
		}
	}
}
