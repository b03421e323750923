/*
 * Scales the camera's viewport width at startup by the screen's height-to-width ratio divided by
 * 854/480, and centres it horizontally.
 */
using UnityEngine;

public class ModelCamera : MonoBehaviour 
{
	private void Awake()
	{
		Camera cameraComponent = gameObject.GetComponent<Camera>();
		if( cameraComponent )
		{
			float width =  cameraComponent.rect.width;
			float height =  cameraComponent.rect.height;

			const float AspectRatio = 854.0f / 480.0f;
			// For a 480 by 854 portrait screen the ratio is 1, giving x 0 and the full original
			// width.
			float aspect = (float)Screen.height / (float)Screen.width;

			if( AspectRatio > aspect )
			{
				float ratio = ( aspect / AspectRatio ); 
				cameraComponent.rect = new Rect( ( 1.0f - ratio ) * 0.5f, cameraComponent.rect.y, ratio * width, height );
			}
			else
			{
				float ratio = ( aspect / AspectRatio ); 
				cameraComponent.rect = new Rect( ( 1.0f - ratio ) * 0.5f, cameraComponent.rect.y, ratio * width, height );
			}
		}
	}
}
