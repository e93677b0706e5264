/*
 * Exposes a static RequestReview whose body is empty, so calling it does nothing.
 */
using UnityEngine;


public class NativeReviewRequest {

   public static void RequestReview()
   {
   }
}
