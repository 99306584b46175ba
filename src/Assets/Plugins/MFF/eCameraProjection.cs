/*
 * Camera projection modes: perspective 0, orthographic 1, and MAX 2 as the count.
 */
namespace Galvitia
{
	public enum eCameraProjection
	{
		eCameraProjectionPerspective = 0,
		eCameraProjectionOrthographic,
		eCameraProjectionMAX,
	};
};
