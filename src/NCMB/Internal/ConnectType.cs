/*
 * Lists four HTTP methods for internal use: GET, POST, PUT and DELETE.
 */
using UnityEngine;

namespace NCMB.Internal {
	internal enum ConnectType {
		GET,
		POST,
		PUT,
		DELETE
	}
}
