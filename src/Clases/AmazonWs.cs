/*
 * Uploads a local file to S3 and, once the upload completes, marks the matching GD record as
 * processed and uploaded with its object key, tells Negocios the image was transferred, and saves
 * the record. Any exception goes to ShUtils.GenerarError instead of reaching the caller.
 */
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using MelmeVel.Modelo.Salida;
using System;

namespace MelmeVel.Clases
{
    static class AmazonWs
    {
        public async static void SubirS3(string fichero, int keyGD, string claveAmazon)
        {
            try
            {
                AmazonS3Client cliente = new AmazonS3Client("YOUR_AWS_ACCESS_KEY_ID", "YOUR_AWS_SECRET_ACCESS_KEY", RegionEndpoint.EUCentral1);

                PutObjectRequest putRequest = new PutObjectRequest();
                putRequest.BucketName = Keys.S3_BUZON;
                // The object key joins the root folder, the subcompany key, the validated user's
                // code and claveAmazon with slashes.
                putRequest.Key = Keys.S3_CARPETARAIZ + "/" + ShUtils.GetKeySubEmpresa() + "/"  +  ShUtils.UsuarioValidado.Codigo.ToString()     + "/"  +  claveAmazon;
                putRequest.FilePath = fichero;

                await cliente.PutObjectAsync(putRequest);
                GDTareas g = new GDTareas();
                GDTareas gd = g.GetGD(keyGD); // Actualizamos el GD
                gd.PROCESADO = true;
                gd.ClaveAmazon = claveAmazon;
                gd.SubidoWeb = true;
                Negocios.ImagenesGDImagenTransferida(gd.idGD, claveAmazon );
                gd.Update(gd);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "Subirs3");
            }
        }
    }
}
