-- Small, made-up, consistent sample data for db/schema.sql. Sections are appended per area.

-- == APIShared: dosing severity levels ==
INSERT INTO galritix_dosing_severity_level (severity_level_code, severity_level_desc, severity_level_message_text, geri_severity_level_code, pedi_severity_level_code) VALUES
    (1, 'Minor', 'The dose is slightly outside the usual range.', NULL, NULL),
    (2, 'Moderate', 'The dose is outside the usual range; review it.', NULL, NULL),
    (3, 'Major', 'The dose is well outside the usual range; change it.', NULL, NULL),
    (4, 'Severe', 'The dose is far outside the safe range; do not give it.', NULL, NULL);

-- == Code tables ==
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (14, 'Drug-drug interaction severity code', 'Y', 'Y'),
    (16, 'Drug Food Screen Result', 'Y', 'N'),
    (17, 'Text Version Code', 'Y', 'N'),
    (20, 'Drug name type code', 'Y', 'N'),
    (21, 'Drug name source code', 'Y', 'N'),
    (22, 'Gender specific drug code', 'Y', 'N'),
    (23, 'Federal legend code', 'Y', 'N'),
    (24, 'Multiple source code', 'Y', 'N'),
    (25, 'Federal DEA class code', 'Y', 'N'),
    (26, 'Generic drug name code', 'Y', 'N'),
    (29, 'Innovator code', 'Y', 'N'),
    (30, 'Generic therapeutic equivalence code', 'Y', 'N'),
    (54, 'NDC format code', 'Y', 'N'),
    (61, 'Generic manufacturer code', 'Y', 'N'),
    (66, 'Package size units code', 'Y', 'N'),
    (74, 'Price Type Code', 'Y', 'N'),
    (84, 'Repackager code', 'Y', 'N'),
    (85, 'Drug-disease severity code', 'Y', 'Y'),
    (86, 'Indication Labeled Code', 'Y', 'N'),
    (88, 'Geriatric Severity Code', 'Y', 'N'),
    (89, 'Lactation Severity Code', 'Y', 'N'),
    (92, 'Pediatric Severity Code', 'Y', 'N'),
    (93, 'Pregnancy Severity Code', 'Y', 'N'),
    (94, 'Side effect frequency code', 'Y', 'N'),
    (95, 'Side effect severity code', 'Y', 'N'),
    (101, 'Consumer availability code', 'Y', 'N'),
    (109, 'Private labeled product code', 'Y', 'N'),
    (115, 'Indication Proxy Predictor Code', 'Y', 'N'),
    (118, 'Drug status code', 'Y', 'N'),
    (119, 'Classification Type Code', 'Y', 'N'),
    (120, 'Tall Man source code', 'Y', 'N'),
    (121, 'Status Code Ingredient', 'Y', 'N'),
    (122, 'Status Code Allergen Group', 'Y', 'N'),
    (123, 'Region Code', 'Y', 'N'),
    (142, 'Piece count source code', 'Y', 'N'),
    (143, 'Dispensable generic assignment code', 'Y', 'N'),
    (153, 'Allergen Group XSensitivity', 'Y', 'N'),
    (156, 'General Disclaimer Section Code', 'Y', 'N'),
    (158, 'Language Type Code', 'Y', 'N'),
    (170, 'Interoperable Type Code', 'Y', 'N'),
    (176, 'Pkg Drug Disp Drug Move Type Code', 'Y', 'N'),
    (177, 'Pkg Drug Disp Drug Move Reason Code', 'Y', 'N'),
    (500, 'Medical Condition IDType', 'Y', 'N'),
    (502, 'Data Code Medical Condition Navigation', 'Y', 'N'),
    (503, 'Medical Condition Synonym Type', 'Y', 'N'),
    (505, 'Monograph Dosing Section Code', 'Y', 'N'),
    (507, 'Monograph', 'Y', 'N'),
    (514, 'Hepatic Level', 'Y', 'N'),
    (515, 'Dose Record Organ Adjustment Indicator', 'Y', 'N'),
    (518, 'High Risk Monograph Type Code', 'Y', 'N'),
    (519, 'High Risk Type Code', 'Y', 'N'),
    (520, 'High Risk Status Code', 'Y', 'N'),
    (521, 'High Risk Actor Code', 'Y', 'N'),
    (522, 'High Risk Medical Cycle Code', 'Y', 'N'),
    (523, 'PDMPList Type Code', 'Y', 'N'),
    (524, 'PDMPSource Code', 'Y', 'N'),
    (525, 'Drug Schedule Code', 'Y', 'N'),
    (526, 'State code', 'Y', 'N'),
    (527, 'State Federal DIFCode', 'Y', 'N'),
    (529, 'High Risk Category Code', 'Y', 'N'),
    (531, 'Controlled Substance Multi Source Code', 'Y', 'N'),
    (533, 'Biosimilar type code', 'Y', 'N'),
    (534, 'Biologics license type code', 'Y', 'N'),
    (535, 'Package unit of measure code', 'Y', 'N'),
    (536, 'Currency code', 'Y', 'N'),
    (1057, 'Dispensable Drug Search Term Type', 'Y', 'N'),
    (1058, 'Morphine equivalence code', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (14, '1', 'Contraindicated'),
    (14, '2', 'Severe'),
    (14, '3', 'Moderate'),
    (14, '9', 'Unknown');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (16, '1', 'Mostsignificant'),
    (16, '2', 'Moresignificant'),
    (16, '3', 'Significant');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (17, 'C', 'Consumertext'),
    (17, 'P', 'Professionaltext');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (20, '1', 'Brand name'),
    (20, '2', 'Generic name'),
    (20, 'S', 'Synonym'),
    (20, '99', 'Branded generic (brand and generic name)');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (21, '1', 'Name from labeler'),
    (21, '2', 'Name assigned');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (22, '0', 'Non-gender specific'),
    (22, '1', 'Male only'),
    (22, '2', 'Male likely'),
    (22, '3', 'Female only'),
    (22, '4', 'Female likely');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (23, '1', 'Over the counter'),
    (23, '2', 'Prescription (Rx) only');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (24, '1', 'Single source'),
    (24, '2', 'Multiple source');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (25, '0', 'Not a controlled substance'),
    (25, '2', 'DEA schedule II');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (26, '1', 'Generic named'),
    (26, '2', 'Brand named');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (29, '0', 'Not the innovator'),
    (29, '1', 'Innovator');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (30, '1', 'Therapeutically equivalent');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (54, '1', '5-4-2 NDC format');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (61, '1', 'Single manufacturer');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (66, '1', 'Each'),
    (66, '2', 'Milliliter');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (74, '05', 'Direct Unit Price'),
    (74, '06', 'Direct Package Price'),
    (74, '07', 'Suggested Wholesale Unit Price'),
    (74, '08', 'Suggested Wholesale Package Price'),
    (74, '09', 'Wholesale Acquisition Cost Unit Price'),
    (74, '10', 'Wholesale Acquisition Cost Package Price'),
    (74, '11', 'Federal Upper Limit Price'),
    (74, '14', 'No Pricing'),
    (74, '15', 'Consolidated Price 1 Wsd Unit Price'),
    (74, '16', 'Consolidated Price 1 Wsd Package Price'),
    (74, '17', 'Consolidated Price 2 Swd Unit Price'),
    (74, '18', 'Consolidated Price 2 Swd Package Price'),
    (74, '20', 'New York Average Acquisition Cost Unit Price'),
    (74, '24', 'Nadac Brand'),
    (74, '25', 'Nadac Generic');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (84, '0', 'Not repackaged'),
    (84, '1', 'Repackaged');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (85, '1', 'Absolute Contraindication'),
    (85, '2', 'Relative Contraindication'),
    (85, '3', 'Warning');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (86, 'L', 'Approved'),
    (86, 'P', 'Proxy'),
    (86, 'U', 'Nonapproved');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (88, '1', 'Contraindication'),
    (88, '2', 'Precaution');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (89, '1', 'Absolutecontraindication'),
    (89, '2', 'Precaution'),
    (89, '3', 'Noknownrisk');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (92, '1', 'Contraindication'),
    (92, '2', 'Severeprecaution'),
    (92, '3', 'Precaution');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (93, '1', 'Fdbcontraindicated'),
    (93, '2', 'Fdbonlywhennecessary'),
    (93, '3', 'Generallynotrecommended'),
    (93, '4', 'Assessriskbenefit'),
    (93, '5', 'Noknownfetalnoeonatalrisk'),
    (93, 'A', 'Safeforuse'),
    (93, 'B', 'Possiblysafe'),
    (93, 'C', 'Onlywhennecessary'),
    (93, 'D', 'Notrecommended'),
    (93, 'X', 'Absolutecontraindication');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (94, '0', 'More Freq'),
    (94, '1', 'Less Freq'),
    (94, '2', 'Rare');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (95, '0', 'Less Severe'),
    (95, '1', 'Severe');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (101, '1', 'Prescription only'),
    (101, '2', 'Over the counter');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (109, '0', 'Not private labeled');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (115, '1', 'Certain'),
    (115, '2', 'Somewhat Certain'),
    (115, '3', 'Uncertain');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (118, '0', 'Active'),
    (118, '1', 'Replaced'),
    (118, '2', 'Retired'),
    (118, '3', 'Inactive'),
    (118, '9', 'Unassociated');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (119, '1', 'Ahfs'),
    (119, '2', 'Galritix'),
    (119, '3', 'Etc'),
    (119, '5', 'Atc');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (120, '1', 'Tall Man letters, made-up source');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (121, '0', 'Live'),
    (121, '1', 'Replaced'),
    (121, '2', 'Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (122, '0', 'Live'),
    (122, '1', 'Replaced'),
    (122, '2', 'Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (123, '1', 'Us'),
    (123, '2', 'Australia'),
    (123, '3', 'Canada'),
    (123, '4', 'Hongkong'),
    (123, '5', 'Unitedkingdom');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (142, '1', 'Piece count from labeler');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (143, '1', 'Assigned by ingredient match');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (153, '0', 'Live'),
    (153, '1', 'Replaced'),
    (153, '2', 'Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (156, 'T', 'MonographPatientEducationSectionCode T'),
    (156, 'Z', 'GeneralDisclaimerSectionCode Z');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (158, '1', 'Usenglish'),
    (158, '2', 'Usspanish'),
    (158, '3', 'Usfrench');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (170, '500', 'InteroperableTypeCode 500'),
    (170, '501', 'InteroperableTypeCode 501'),
    (170, '502', 'InteroperableTypeCode 502'),
    (170, '503', 'InteroperableTypeCode 503'),
    (170, '504', 'InteroperableTypeCode 504'),
    (170, '505', 'InteroperableTypeCode 505'),
    (170, '506', 'InteroperableTypeCode 506'),
    (170, '507', 'InteroperableTypeCode 507'),
    (170, '508', 'InteroperableTypeCode 508'),
    (170, '509', 'InteroperableTypeCode 509'),
    (170, '510', 'InteroperableTypeCode 510'),
    (170, '511', 'InteroperableTypeCode 511'),
    (170, '512', 'InteroperableTypeCode 512'),
    (170, '513', 'InteroperableTypeCode 513'),
    (170, '514', 'InteroperableTypeCode 514'),
    (170, '530', 'InteroperableTypeCode 530'),
    (170, '531', 'InteroperableTypeCode 531'),
    (170, '532', 'InteroperableTypeCode 532'),
    (170, '550', 'InteroperableTypeCode 550'),
    (170, '570', 'InteroperableTypeCode 570'),
    (170, '701', 'externalvocabularytypecode 701'),
    (170, '702', 'externalvocabularytypecode 702'),
    (170, '703', 'externalvocabularytypecode 703'),
    (170, '9000', 'externalvocabularytypecode 9000');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (176, '1', 'Ndc Med Id Move'),
    (176, '2', 'Ndc Gen Med Id Move');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (177, '1', 'Ingredient List Change'),
    (177, '2', 'Route Change'),
    (177, '3', 'Strength Value Change'),
    (177, '4', 'Dosage Form Change'),
    (177, '5', 'Brand Name Change'),
    (177, '6', 'Associated With Gen Med Id'),
    (177, '7', 'Associated With Preservative Free Med Id'),
    (177, '8', 'Previously Preservative Free'),
    (177, '9', 'Total Strength And Volume'),
    (177, '10', 'Normalized Strength Volume'),
    (177, '11', 'New Med Id Dup Desc');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (500, '01', 'Icd9 Diseaseinjury'),
    (500, '02', 'Icd9 Procedures'),
    (500, '03', 'Icd9 Vcodes'),
    (500, '04', 'Icd9 Ecodes'),
    (500, '05', 'Icd10Cm'),
    (500, '06', 'Icd10Pcs'),
    (500, '07', 'Dxid'),
    (500, '08', 'Fdbdx'),
    (500, '10', 'Snomed');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (502, '01', 'Equal'),
    (502, '02', 'Broader'),
    (502, '03', 'Narrower'),
    (502, '04', 'Related');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (503, '01', 'Professional'),
    (503, '02', 'Primary Layman'),
    (503, '03', 'Layman'),
    (503, '04', 'Abbreviation');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (505, '19', 'MonographDosingSectionCode 19');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (507, '0', 'Monograph 0');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (514, '0', 'HepaticLevel 0'),
    (514, '1', 'HepaticLevel 1'),
    (514, '2', 'HepaticLevel 2'),
    (514, '3', 'HepaticLevel 3');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (515, '1', 'DoseRecordOrganAdjustmentIndicator 1'),
    (515, '2', 'DoseRecordOrganAdjustmentIndicator 2'),
    (515, '3', 'DoseRecordOrganAdjustmentIndicator 3');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (518, '1', 'Hr Monograph Type Fulltext'),
    (518, '2', 'Hr Monograph Type Summary');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (519, '1', 'Rems'),
    (519, '2', 'Bxw');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (520, '0', 'Hr Status Active'),
    (520, '1', 'Hr Status Replaced'),
    (520, '2', 'Hr Status Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (521, '500000', 'Hr Actor Prescriber'),
    (521, '501000', 'Hr Actor Patient'),
    (521, '502000', 'Hr Actor Dispenser'),
    (521, '503000', 'Hr Actor Facility'),
    (521, '504000', 'Hr Actor Wholesaler'),
    (521, '505000', 'Hr Actor Nurse'),
    (521, '506000', 'Hr Actor Manufacturer'),
    (521, '507000', 'Hr Actor Pharmacy');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (522, '700000', 'Hr Med Pre Treatment'),
    (522, '701000', 'Hr Med Prescribing'),
    (522, '702000', 'Hr Med Dispensing'),
    (522, '703000', 'Hr Med Transcription'),
    (522, '704000', 'Hr Med Administration'),
    (522, '705000', 'Hr Med Monitoring'),
    (522, '706000', 'Hr Med Patient Counseling'),
    (522, '707000', 'Hr Med Post Treatment');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (523, '1', 'Montype1'),
    (523, '2', 'Montype2');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (524, '1', 'Drgofcncrn'),
    (524, '2', 'Stschddrug');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (525, '1', 'DrugScheduleCode 1'),
    (525, '2', 'DrugScheduleCode 2'),
    (525, '3', 'DrugScheduleCode 3'),
    (525, '4', 'DrugScheduleCode 4'),
    (525, '5', 'DrugScheduleCode 5'),
    (525, '6', 'DrugScheduleCode 6');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (526, 'AK', 'Fcs State Alaska'),
    (526, 'AL', 'Fcs State Alabama'),
    (526, 'AR', 'Fcs State Arkansas'),
    (526, 'AS', 'Fcs State Americansamoa'),
    (526, 'AZ', 'Fcs State Arizona'),
    (526, 'CA', 'Fcs State California'),
    (526, 'CO', 'Fcs State Colorado'),
    (526, 'CT', 'Fcs State Connecticut'),
    (526, 'DC', 'Fcs State Districtofcolumbia'),
    (526, 'DE', 'Fcs State Delaware'),
    (526, 'FL', 'Fcs State Florida'),
    (526, 'GA', 'Fcs State Georgia'),
    (526, 'GU', 'Fcs State Guam'),
    (526, 'HI', 'Fcs State Hawaii'),
    (526, 'IA', 'Fcs State Iowa'),
    (526, 'ID', 'Fcs State Idaho'),
    (526, 'IL', 'Fcs State Illinois'),
    (526, 'IN', 'Fcs State Indiana'),
    (526, 'KS', 'Fcs State Kansas'),
    (526, 'KY', 'Fcs State Kentucky'),
    (526, 'LA', 'Fcs State Louisiana'),
    (526, 'MA', 'Fcs State Massachusetts'),
    (526, 'MD', 'Fcs State Maryland'),
    (526, 'ME', 'Fcs State Maine'),
    (526, 'MI', 'Fcs State Michigan'),
    (526, 'MN', 'Fcs State Minnesota'),
    (526, 'MO', 'Fcs State Missouri'),
    (526, 'MP', 'Fcs State Northernmarianaislands'),
    (526, 'MS', 'Fcs State Mississippi'),
    (526, 'MT', 'Fcs State Montana'),
    (526, 'NC', 'Fcs State Northcarolina'),
    (526, 'ND', 'Fcs State Northdakota'),
    (526, 'NE', 'Fcs State Nebraska'),
    (526, 'NH', 'Fcs State Newhampshire'),
    (526, 'NJ', 'Fcs State Newjersey'),
    (526, 'NM', 'Fcs State Newmexico'),
    (526, 'NV', 'Fcs State Nevada'),
    (526, 'NY', 'Fcs State Newyork'),
    (526, 'OH', 'Fcs State Ohio'),
    (526, 'OK', 'Fcs State Oklahoma'),
    (526, 'OR', 'Fcs State Oregon'),
    (526, 'PA', 'Fcs State Pennsylvania'),
    (526, 'PR', 'Fcs State Puertorico'),
    (526, 'RI', 'Fcs State Rhodeisland'),
    (526, 'SC', 'Fcs State Southcarolina'),
    (526, 'SD', 'Fcs State Southdakota'),
    (526, 'TN', 'Fcs State Tennessee'),
    (526, 'TX', 'Fcs State Texas'),
    (526, 'UT', 'Fcs State Utah'),
    (526, 'VA', 'Fcs State Virginia'),
    (526, 'VI', 'Fcs State Virginislands'),
    (526, 'VT', 'Fcs State Vermont'),
    (526, 'WA', 'Fcs State Washington'),
    (526, 'WI', 'Fcs State Wisconsin'),
    (526, 'WV', 'Fcs State Westvirginia'),
    (526, 'WY', 'Fcs State Wyoming');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (527, '1', 'Sameasfed'),
    (527, '2', 'Morestrngnt'),
    (527, '3', 'Lessstrngnt'),
    (527, '4', 'Notonsched');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (529, '1', 'Hr Cat Adverse'),
    (529, '2', 'Hr Cat Serious'),
    (529, '3', 'Hr Cat Fda');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (531, '1', 'ControlledSubstanceMultiSourceCode 1'),
    (531, '2', 'ControlledSubstanceMultiSourceCode 2');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (533, '1', 'Biosimilar'),
    (533, '2', 'Interchangeable');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (534, '1', 'Bla351A'),
    (534, '2', 'Bla 351K');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (535, '1', 'Uom Aerosol Breath Activated'),
    (535, '2', 'Uom Aerosol Refill Unit'),
    (535, '3', 'Uom Aerosol With Adapter'),
    (535, '4', 'Uom Ampul With Device'),
    (535, '5', 'Uom Ampul'),
    (535, '6', 'Uom Ampul Kit'),
    (535, '7', 'Uom Bag'),
    (535, '8', 'Uom Blister Pack'),
    (535, '9', 'Uom Bottle'),
    (535, '10', 'Uom Box'),
    (535, '11', 'Uom Can'),
    (535, '12', 'Uom Canister'),
    (535, '13', 'Uom Canister Refill Unit'),
    (535, '14', 'Uom Catridge'),
    (535, '15', 'Uom Cup Unit Dose'),
    (535, '16', 'Uom Dispenser'),
    (535, '17', 'Uom Dispensing Pack'),
    (535, '18', 'Uom Dropper Bottle'),
    (535, '19', 'Uom Drum'),
    (535, '20', 'Uom Flexible Container'),
    (535, '21', 'Uom Glass Container'),
    (535, '22', 'Uom Jar'),
    (535, '23', 'Uom Kit'),
    (535, '24', 'Uom Kit Refill'),
    (535, '25', 'Uom Not Applicable'),
    (535, '26', 'Uom Package'),
    (535, '27', 'Uom Packet'),
    (535, '28', 'Uom Applicator Pre Filled'),
    (535, '29', 'Uom Roll'),
    (535, '30', 'Uom Solution Bottle'),
    (535, '31', 'Uom Squeeze Bottle'),
    (535, '32', 'Uom Syringe'),
    (535, '33', 'Uom Tine'),
    (535, '34', 'Uom Tube'),
    (535, '35', 'Uom Tube Stick'),
    (535, '36', 'Uom Tube Jar'),
    (535, '37', 'Uom Tube Kit'),
    (535, '38', 'Uom Vial'),
    (535, '39', 'Uom Vial Kit'),
    (535, '40', 'Uom Each'),
    (535, '41', 'Uom Milliliter'),
    (535, '42', 'Uom Gram');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (536, 'USD', 'Currencycode United States Dollar');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (1057, '0', 'Description'),
    (1057, '1', 'Alternative Names'),
    (1057, '2', 'Abbrv Acronyms'),
    (1057, '3', 'Obsolete Brand Names'),
    (1057, '4', 'Medication Description'),
    (1057, '5', 'Generic Med For Brand Med'),
    (1057, '6', 'Brand Med For Generic Med'),
    (1057, '7', 'Alternate Brand For Brand');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (1058, '1', 'Morphine equivalence available'),
    (1058, '2', 'Morphine equivalence not available');
INSERT INTO galritix_codelongdesc (codetypeid, codevalue, linenumber, linetext) VALUES
    (14, '1', 1, 'Contraindicated drug combination:'),
    (14, '1', 2, 'the drugs should not be given together.'),
    (14, '2', 1, 'Severe interaction:'),
    (14, '2', 2, 'action is required to reduce the risk.'),
    (14, '3', 1, 'Moderate interaction:'),
    (14, '3', 2, 'assess the risk and act as needed.'),
    (85, '1', 1, 'Absolute contraindication:'),
    (85, '1', 2, 'do not use in patients with this condition.');
INSERT INTO galritix_extprop_name (propertyid, description, groupcode, codedefinitiontype) VALUES
    (1, 'Dispensing cost per item', 0, 0),
    (2, 'Dispensing cost for accessing', 0, 0),
    (3, 'Dispensing cost for splitting', 0, 0),
    (9000, 'Consumer Availability Code', 0, 101),
    (9002, 'Federal Legend Code', 0, 23),
    (9003, 'Obsolete Date', 0, 0),
    (9004, 'Tall Man Source Code', 0, 120),
    (9007, 'Federal DEA Class Code', 0, 25),
    (9008, 'Generic Drug Name Code', 0, 26),
    (9009, 'Generic Therapeutic Equivalence Code', 0, 30),
    (9010, 'Has Images', 0, 0),
    (9011, 'Innovator Code', 0, 29),
    (9012, 'Multiple Source Code', 0, 24),
    (9013, 'Drug Name Source Code', 0, 21),
    (9014, 'Private Labeled Product Code', 0, 109),
    (9015, 'Repackager Code', 0, 84),
    (9016, 'Packaged Drug Additional Descriptor', 0, 0),
    (9017, 'Packaged Drug Alcohol Free', 0, 0),
    (9018, 'Packaged Drug CMSDrug Category', 0, 0),
    (9019, 'Packaged Drug CMSDrug Type', 0, 0),
    (9020, 'Packaged Drug CMSFDAApproval Date', 0, 0),
    (9021, 'Packaged Drug CMSFDATherapeutic Equivalency', 0, 0),
    (9022, 'Packaged Drug CMSMarket Entry Date', 0, 0),
    (9023, 'Packaged Drug CMSReactivation Date', 0, 0),
    (9024, 'Packaged Drug CMSTermination Date', 0, 0),
    (9025, 'Packaged Drug CMSUnits Per Package', 0, 0),
    (9026, 'Packaged Drug CMSUnit Type', 0, 0),
    (9027, 'Packaged Drug CODStatus Code', 0, 0),
    (9028, 'Packaged Drug CODStatus DEffective Date', 0, 0),
    (9029, 'Packaged Drug NADACSource', 0, 0),
    (9030, 'Packaged Drug WACSource', 0, 0),
    (9031, 'Packaged Drug FDACurrent And Archived NSDEMarketing Category', 0, 0),
    (9032, 'Packaged Drug FDACurrent And Archived NSDEMarketing End Date', 0, 0),
    (9033, 'Packaged Drug FDACurrent And Archived NSDEMarketing Start Date', 0, 0),
    (9034, 'Packaged Drug FDACurrent NSDEMarketing Category', 0, 0),
    (9035, 'Packaged Drug FDACurrent NSDEMarketing End Date', 0, 0),
    (9036, 'Packaged Drug FDACurrent NSDEMarketing Start Date', 0, 0),
    (9037, 'Packaged Drug FDAListing Sequence Number', 0, 0),
    (9038, 'Packaged Drug FDARepackaged Original Core9', 0, 0),
    (9039, 'Packaged Drug GALRITIXMaintained GALRITIXRegistered NDC', 0, 0),
    (9040, 'Packaged Drug Federal DEASchedule', 0, 25),
    (9041, 'Packaged Drug Rx Otc', 0, 23),
    (9042, 'Packaged Drug Generic', 0, 0),
    (9043, 'Packaged Drug Generic Manufacturer', 0, 0),
    (9044, 'Packaged Drug Generic Therapeutic Equivalence', 0, 0),
    (9045, 'Packaged Drug Inactive Ingredient Review', 0, 0),
    (9046, 'Packaged Drug Inner Package', 0, 0),
    (9047, 'Packaged Drug Innovator', 0, 0),
    (9048, 'Packaged Drug Label Name30', 0, 0),
    (9049, 'Packaged Drug Label Name25Generic Name', 0, 0),
    (9050, 'Packaged Drug Latest Price Verification Date', 0, 0),
    (9051, 'Packaged Drug Latex Free', 0, 0),
    (9052, 'Packaged Drug Maintenance Drug', 0, 0),
    (9053, 'Packaged Drug Multi Source', 0, 24),
    (9054, 'Packaged Drug NADACClassification For Rate Setting Description', 0, 0),
    (9055, 'Packaged Drug NDC', 0, 0),
    (9056, 'Packaged Drug NDCFormat', 0, 54),
    (9057, 'Packaged Drug NDCFormatted', 0, 0),
    (9058, 'Packaged Drug NDCFound In Available Approved Sources', 0, 0),
    (9059, 'Packaged Drug Needle Gauge', 0, 0),
    (9060, 'Packaged Drug Needle Length', 0, 0),
    (9061, 'Packaged Drug Obsolete Date', 0, 0),
    (9062, 'Packaged Drug Other Supply Chan Fda Srce', 0, 0),
    (9063, 'Packaged Drug Outer Package', 0, 0),
    (9064, 'Packaged Drug Package Description', 0, 0),
    (9065, 'Packaged Drug Package Quantity', 0, 0),
    (9066, 'Packaged Drug Package Size', 0, 0),
    (9067, 'Packaged Drug Package Size Equivalent', 0, 0),
    (9068, 'Packaged Drug Package Size Units', 0, 66),
    (9069, 'Packaged Drug Patient Package Insert', 0, 0),
    (9070, 'Packaged Drug Preserve Free', 0, 0),
    (9071, 'Packaged Drug Previous NDC', 0, 0),
    (9072, 'Packaged Drug Private Label', 0, 0),
    (9073, 'Packaged Drug Reason Not Priced', 0, 0),
    (9074, 'Packaged Drug Repackaged Original NDC', 0, 0),
    (9075, 'Packaged Drug Repackager', 0, 84),
    (9076, 'Packaged Drug Replacement NDC', 0, 0),
    (9077, 'Packaged Drug Drug Storage', 0, 0),
    (9078, 'Packaged Drug Sugar Free', 0, 0),
    (9079, 'Packaged Drug Syringe Capacity', 0, 0),
    (9080, 'Packaged Drug Third Party Restriction', 0, 0),
    (9081, 'Packaged Drug Top200Rank', 0, 0),
    (9082, 'Packaged Drug Top50Rank', 0, 0),
    (9083, 'Packaged Drug Trade Name', 0, 0),
    (9084, 'Packaged Drug Unit Dose Packaging', 0, 0),
    (9085, 'Packaged Drug Units Of Use Packaging', 0, 0),
    (9086, 'Narcotic', 0, 0),
    (9087, 'Controlled Substance Multiple Source', 0, 0),
    (9100, 'Caution Statement', 0, 0),
    (9101, 'Serial Number', 0, 0);

-- == Framework status ==
INSERT INTO galritix_fwstatus (versionkey, databaseversion, country, frequency, productiondate, versioncomment) VALUES
    ('SAMPLE-1', '4.2.0', 'USA', 'Weekly', '20240105', 'Made-up sample database for development and tests');

-- == Drug concepts ==
-- Routes (rtid): 1 oral, 2 intravenous. Dose forms (dfid): 1 tablet, 2 capsule, 3 solution.
INSERT INTO galritix_drugname (mnid, description, descriptiontm, nametypecode, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, hasequivpackageddrugsind, reffederallegendcode, obsoletedate, tm_sourcecode, gen_mnid, descsearch, altdescsearch) VALUES
    (2001, 'Lisinopril', NULL, '2', 'Y', 'N', '0', 'Y', 'Y', '2', NULL, NULL, 2001, 'LISINOPRIL', 'LSNPRL'),
    (2002, 'Ibuprofen', NULL, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 2002, 'IBUPROFEN', 'IBPRFN'),
    (2003, 'Acetaminophen', NULL, '2', 'Y', 'N', '0', 'Y', 'Y', '1', NULL, NULL, 2003, 'ACETAMINOPHEN', 'ASTMNFN'),
    (2004, 'Oxycodone-Acetaminophen', 'OxyCODONE-Acetaminophen', '2', 'N', 'N', '0', 'Y', 'N', '2', NULL, '1', 2004, 'OXYCODONE-ACETAMINOPHEN', 'OKSKTNSTMNFN'),
    (2005, 'Aspirin', NULL, '99', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 2005, 'ASPIRIN', 'ASPRN'),
    (2101, 'Zestrilo', NULL, '1', 'Y', 'N', '0', 'Y', 'Y', '2', NULL, NULL, 2001, 'ZESTRILO', 'SSTRL'),
    (2102, 'Ibuprex', NULL, '1', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 2002, 'IBUPREX', 'IBPRKS'),
    (2103, 'Paracetol', NULL, '1', 'Y', 'N', '0', 'Y', 'Y', '1', NULL, NULL, 2003, 'PARACETOL', 'PRSTL'),
    (2104, 'Oxyceta', NULL, '1', 'N', 'N', '0', 'Y', 'N', '2', NULL, NULL, 2004, 'OXYCETA', 'OKSST');
INSERT INTO galritix_routeddrug (rmid, description, descriptiontm, nametypecode, singleingredientind, medicaldeviceind, statuscode, rtid, mnid, haspackageddrugsind, hasequivpackageddrugsind, reffederallegendcode, obsoletedate, tm_sourcecode, descsearch, altdescsearch) VALUES
    (4001, 'Lisinopril Oral', NULL, '2', 'Y', 'N', '0', 1, 2001, 'Y', 'N', '2', NULL, NULL, 'LISINOPRIL ORAL', 'LSNPRL ORL'),
    (4002, 'Ibuprofen Oral', NULL, '2', 'Y', 'N', '0', 1, 2002, 'Y', 'N', '1', NULL, NULL, 'IBUPROFEN ORAL', 'IBPRFN ORL'),
    (4003, 'Acetaminophen Oral', NULL, '2', 'Y', 'N', '0', 1, 2003, 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN ORAL', 'ASTMNFN ORL'),
    (4004, 'Acetaminophen Intravenous', NULL, '2', 'Y', 'N', '0', 2, 2003, 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN INTRAVENOUS', 'ASTMNFN INTRFNS'),
    (4005, 'Aspirin Oral', NULL, '99', 'Y', 'N', '0', 1, 2005, 'Y', 'N', '1', NULL, NULL, 'ASPIRIN ORAL', 'ASPRN ORL'),
    (4101, 'Zestrilo Oral', NULL, '1', 'Y', 'N', '0', 1, 2101, 'Y', 'N', '2', NULL, NULL, 'ZESTRILO ORAL', 'SSTRL ORL'),
    (4102, 'Ibuprex Oral', NULL, '1', 'Y', 'N', '0', 1, 2102, 'Y', 'N', '1', NULL, NULL, 'IBUPREX ORAL', 'IBPRKS ORL'),
    (4103, 'Paracetol Oral', NULL, '1', 'Y', 'N', '0', 1, 2103, 'Y', 'N', '1', NULL, NULL, 'PARACETOL ORAL', 'PRSTL ORL'),
    (4104, 'Oxyceta Oral', NULL, '1', 'N', 'N', '0', 1, 2104, 'Y', 'N', '2', NULL, NULL, 'OXYCETA ORAL', 'OKSST ORL');
INSERT INTO galritix_routeddoseformdrug (rdfmid, description, descriptiontm, mnid, rtid, dfid, rmid, nametypecode, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, hasequivpackageddrugsind, reffederallegendcode, obsoletedate, tm_sourcecode, descsearch, altdescsearch) VALUES
    (8001, 'Lisinopril Oral Tablet', NULL, 2001, 1, 1, 4001, '2', 'Y', 'N', '0', 'Y', 'N', '2', NULL, NULL, 'LISINOPRIL ORAL TABLET', 'LSNPRL ORL TBLT'),
    (8002, 'Ibuprofen Oral Tablet', NULL, 2002, 1, 1, 4002, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'IBUPROFEN ORAL TABLET', 'IBPRFN ORL TBLT'),
    (8003, 'Acetaminophen Oral Tablet', NULL, 2003, 1, 1, 4003, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN ORAL TABLET', 'ASTMNFN ORL TBLT'),
    (8004, 'Acetaminophen Intravenous Solution', NULL, 2003, 2, 3, 4004, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN INTRAVENOUS SOLUTION', 'ASTMNFN INTRFNS SLXN'),
    (8005, 'Aspirin Oral Tablet', NULL, 2005, 1, 1, 4005, '99', 'Y', 'N', '0', 'Y', 'N', '1', '20231231', NULL, 'ASPIRIN ORAL TABLET', 'ASPRN ORL TBLT'),
    (8101, 'Zestrilo Oral Tablet', NULL, 2101, 1, 1, 4101, '1', 'Y', 'N', '0', 'Y', 'N', '2', NULL, NULL, 'ZESTRILO ORAL TABLET', 'SSTRL ORL TBLT'),
    (8102, 'Ibuprex Oral Capsule', NULL, 2102, 1, 2, 4102, '1', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'IBUPREX ORAL CAPSULE', 'IBPRKS ORL KPSL'),
    (8103, 'Paracetol Oral Tablet', NULL, 2103, 1, 1, 4103, '1', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'PARACETOL ORAL TABLET', 'PRSTL ORL TBLT'),
    (8104, 'Oxyceta Oral Tablet', NULL, 2104, 1, 1, 4104, '1', 'N', 'N', '0', 'Y', 'N', '2', NULL, NULL, 'OXYCETA ORAL TABLET', 'OKSST ORL TBLT');
INSERT INTO galritix_genericdrug (hiclseqno, description, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, consumeravailabilitycode, gen_mnid, descsearch, altdescsearch) VALUES
    (1001, 'lisinopril', 'Y', 'N', '0', 'Y', '1', 2001, 'LISINOPRIL', 'LSNPRL'),
    (1002, 'ibuprofen', 'Y', 'N', '0', 'Y', '2', 2002, 'IBUPROFEN', 'IBPRFN'),
    (1003, 'acetaminophen', 'Y', 'N', '0', 'Y', '2', 2003, 'ACETAMINOPHEN', 'ASTMNFN'),
    (1004, 'oxycodone-acetaminophen', 'N', 'N', '0', 'Y', '1', 2004, 'OXYCODONE-ACETAMINOPHEN', 'OKSKTNSTMNFN'),
    (1005, 'aspirin', 'Y', 'N', '0', 'Y', '2', 2005, 'ASPIRIN', 'ASPRN');
INSERT INTO galritix_routedgeneric (rtgenid, description, singleingredientind, medicaldeviceind, rtid, statuscode, hiclseqno, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch) VALUES
    (5001, 'lisinopril oral', 'Y', 'N', 1, '0', 1001, 'Y', '1', 'LISINOPRIL ORAL', 'LSNPRL ORL'),
    (5002, 'ibuprofen oral', 'Y', 'N', 1, '0', 1002, 'Y', '2', 'IBUPROFEN ORAL', 'IBPRFN ORL'),
    (5003, 'acetaminophen oral', 'Y', 'N', 1, '0', 1003, 'Y', '2', 'ACETAMINOPHEN ORAL', 'ASTMNFN ORL'),
    (5004, 'acetaminophen intravenous', 'Y', 'N', 2, '0', 1003, 'Y', '1', 'ACETAMINOPHEN INTRAVENOUS', 'ASTMNFN INTRFNS'),
    (5005, 'oxycodone-acetaminophen oral', 'N', 'N', 1, '0', 1004, 'Y', '1', 'OXYCODONE-ACETAMINOPHEN ORAL', 'OKSKTNSTMNFN ORL'),
    (5006, 'aspirin oral', 'Y', 'N', 1, '0', 1005, 'Y', '2', 'ASPIRIN ORAL', 'ASPRN ORL');
INSERT INTO galritix_routeddoseformgeneric (rtdfgenid, description, rtid, dfid, rtgenid, hiclseqno, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch) VALUES
    (6001, 'lisinopril oral tablet', 1, 1, 5001, 1001, 'Y', 'N', '0', 'Y', '1', 'LISINOPRIL ORAL TABLET', 'LSNPRL ORL TBLT'),
    (6002, 'ibuprofen oral tablet', 1, 1, 5002, 1002, 'Y', 'N', '0', 'Y', '2', 'IBUPROFEN ORAL TABLET', 'IBPRFN ORL TBLT'),
    (6003, 'ibuprofen oral capsule', 1, 2, 5002, 1002, 'Y', 'N', '0', 'Y', '2', 'IBUPROFEN ORAL CAPSULE', 'IBPRFN ORL KPSL'),
    (6004, 'acetaminophen oral tablet', 1, 1, 5003, 1003, 'Y', 'N', '0', 'Y', '2', 'ACETAMINOPHEN ORAL TABLET', 'ASTMNFN ORL TBLT'),
    (6005, 'acetaminophen intravenous solution', 2, 3, 5004, 1003, 'Y', 'N', '0', 'Y', '1', 'ACETAMINOPHEN INTRAVENOUS SOLUTION', 'ASTMNFN INTRFNS SLXN'),
    (6006, 'oxycodone-acetaminophen oral tablet', 1, 1, 5005, 1004, 'N', 'N', '0', 'Y', '1', 'OXYCODONE-ACETAMINOPHEN ORAL TABLET', 'OKSKTNSTMNFN ORL TBLT'),
    (6007, 'aspirin oral tablet', 1, 1, 5006, 1005, 'Y', 'N', '0', 'Y', '2', 'ASPIRIN ORAL TABLET', 'ASPRN ORL TBLT');
INSERT INTO galritix_dispensablegeneric (gcnseqno, description, rtid, dfid, strengthdesc, strengthabbrev, rtdfgenid, rtgenid, hiclseqno, genspecdrugcode, genericmedid, singleingredientind, medicaldeviceind, piececount, piececountsourcecode, statuscode, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch) VALUES
    (7001, 'lisinopril 10 mg oral tablet', 1, 1, '10 mg', '10MG', 6001, 5001, 1001, '0', 10001, 'Y', 'N', 0, NULL, '0', 'Y', '1', 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    (7002, 'lisinopril 20 mg oral tablet', 1, 1, '20 mg', '20MG', 6001, 5001, 1001, '0', 10002, 'Y', 'N', 0, NULL, '0', 'Y', '1', 'LISINOPRIL 20 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    (7003, 'ibuprofen 200 mg oral tablet', 1, 1, '200 mg', '200MG', 6002, 5002, 1002, '0', 10003, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT'),
    (7004, 'ibuprofen 400 mg oral capsule', 1, 2, '400 mg', '400MG', 6003, 5002, 1002, '0', NULL, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'IBUPROFEN 400 MG ORAL CAPSULE', 'IBPRFN MK ORL KPSL'),
    (7005, 'acetaminophen 500 mg oral tablet', 1, 1, '500 mg', '500MG', 6004, 5003, 1003, '0', 10004, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'ACETAMINOPHEN 500 MG ORAL TABLET', 'ASTMNFN MK ORL TBLT'),
    (7006, 'acetaminophen 1,000 mg/100 mL intravenous solution', 2, 3, '1,000 mg/100 mL', '1000MG/100ML', 6005, 5004, 1003, '0', 10005, 'Y', 'N', 0, NULL, '0', 'Y', '1', 'ACETAMINOPHEN 1,000 MG/100 ML INTRAVENOUS SOLUTION', 'ASTMNFN MK ML INTRFNS SLXN'),
    (7007, 'oxycodone-acetaminophen 5 mg-325 mg oral tablet', 1, 1, '5 mg-325 mg', '5-325MG', 6006, 5005, 1004, '0', NULL, 'N', 'N', 0, NULL, '0', 'Y', '1', 'OXYCODONE-ACETAMINOPHEN 5 MG-325 MG ORAL TABLET', 'OKSKTNSTMNFN MK MK ORL TBLT'),
    (7008, 'aspirin 81 mg oral tablet', 1, 1, '81 mg', '81MG', 6007, 5006, 1005, '0', 10006, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'ASPIRIN 81 MG ORAL TABLET', 'ASPRN MK ORL TBLT');
INSERT INTO galritix_dispensabledrug (medid, description, descriptiontm, mnid, rtid, dfid, strength, strengthuom, rmid, rdfmid, gcnseqno, gcnseqnoassigncode, nametypecode, singleingredientind, medicaldeviceind, piececount, piececountsourcecode, statuscode, haspackageddrugsind, hasequivpackageddrugsind, namesourcecode, reffederaldeaclasscode, reffederallegendcode, refgenericdrugnamecode, refgenerictheraequivcode, hasimagesind, refinnovatorcode, refmultisourcecode, obsoletedate, refprivlabeledprodcode, refrepackagercode, tm_sourcecode, descsearch, altdescsearch) VALUES
    (10001, 'Lisinopril 10 mg Oral Tablet', NULL, 2001, 1, 1, '10', 'mg', 4001, 8001, 7001, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '2', '1', '1', 'Y', '0', '2', NULL, '0', '0', NULL, 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    (10002, 'Lisinopril 20 mg Oral Tablet', NULL, 2001, 1, 1, '20', 'mg', 4001, 8001, 7002, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '2', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'LISINOPRIL 20 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    (10003, 'Ibuprofen 200 mg Oral Tablet', NULL, 2002, 1, 1, '200', 'mg', 4002, 8002, 7003, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'N', '1', '0', '1', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT'),
    (10004, 'Acetaminophen 500 mg Oral Tablet', NULL, 2003, 1, 1, '500', 'mg', 4003, 8003, 7005, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '1', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'ACETAMINOPHEN 500 MG ORAL TABLET', 'ASTMNFN MK ORL TBLT'),
    (10005, 'Acetaminophen 1,000 mg/100 mL Intravenous Solution', NULL, 2003, 2, 3, '1,000', 'mg/100 mL', 4004, 8004, 7006, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '1', '1', '1', 'N', '0', '1', NULL, '0', '0', NULL, 'ACETAMINOPHEN 1,000 MG/100 ML INTRAVENOUS SOLUTION', 'ASTMNFN MK ML INTRFNS SLXN'),
    (10006, 'Aspirin 81 mg Oral Tablet', NULL, 2005, 1, 1, '81', 'mg', 4005, 8005, 7008, '1', '99', 'Y', 'N', 0, NULL, '0', 'Y', 'N', '1', '0', '1', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'ASPIRIN 81 MG ORAL TABLET', 'ASPRN MK ORL TBLT'),
    (10101, 'Zestrilo 10 mg Oral Tablet', NULL, 2101, 1, 1, '10', 'mg', 4101, 8101, 7001, '1', '1', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '2', '2', '1', 'Y', '1', '2', NULL, '0', '0', NULL, 'ZESTRILO 10 MG ORAL TABLET', 'SSTRL MK ORL TBLT'),
    (10102, 'Ibuprex 400 mg Oral Capsule', NULL, 2102, 1, 2, '400', 'mg', 4102, 8102, 7004, '1', '1', 'Y', 'N', 0, NULL, '0', 'Y', 'N', '1', '0', '1', '2', '1', 'N', '1', '1', NULL, '0', '0', NULL, 'IBUPREX 400 MG ORAL CAPSULE', 'IBPRKS MK ORL KPSL'),
    (10103, 'Paracetol 500 mg Oral Tablet', NULL, 2103, 1, 1, '500', 'mg', 4103, 8103, 7005, '1', '1', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '1', '2', '1', 'N', '1', '2', NULL, '0', '0', NULL, 'PARACETOL 500 MG ORAL TABLET', 'PRSTL MK ORL TBLT'),
    (10104, 'Oxyceta 5-325 mg Oral Tablet', 'OxyCODONE-Acetaminophen 5-325 mg Oral Tablet', 2104, 1, 1, '5-325', 'mg', 4104, 8104, 7007, '1', '1', 'N', 'N', 0, NULL, '0', 'Y', 'N', '1', '2', '2', '2', '1', 'N', '1', '1', NULL, '0', '0', '1', 'OXYCETA 5-325 MG ORAL TABLET', 'OKSST MK ORL TBLT');
INSERT INTO galritix_labeler (labelerid, labeler_name) VALUES
    ('00001', 'Alpha Generics Inc'),
    ('00002', 'Beta Brands LLC'),
    ('00003', 'Gamma Pharma Co');
INSERT INTO galritix_packageddrug (pdid, description, brandname, mnid, rtid, dfid, medstrength, medstrengthunit, medid, rdfmid, rmid, genmedid, gcnseqno, rtgenid, adddate, nametypecode, singleingredientind, medicaldeviceind, statuscode, labelerid, federallegendcode, federaldeaclasscode, multisourcecode, innovatorind, formatcode, ndcformatted, packagedescription, packagequantity, packagesize, packagesizeequiv, packagesizeunitscode, labelname, tradename, listedmanufacturername, morphineequivcode, unitdosepackagingind, inactiveingredientreviewind, descsearch, altdescsearch) VALUES
    ('00001000110', 'Lisinopril 10 mg Oral Tablet', 'Lisinopril', 2001, 1, 1, '10', 'mg', 10001, 8001, 4001, 10001, 7001, 5001, '20230115', '2', 'Y', 'N', '0', '00001', '2', '0', '2', '0', '1', '00001-0001-10', 'bottle', 1, 100, 100, '1', 'LISINOPRIL 10 MG ORAL TABLET', 'Lisinopril', 'Alpha Generics Inc', NULL, 'N', 'Y', 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    ('00001000210', 'Lisinopril 20 mg Oral Tablet', 'Lisinopril', 2001, 1, 1, '20', 'mg', 10002, 8001, 4001, 10002, 7002, 5001, '20230115', '2', 'Y', 'N', '0', '00001', '2', '0', '2', '0', '1', '00001-0002-10', 'bottle', 1, 100, 100, '1', 'LISINOPRIL 20 MG ORAL TABLET', 'Lisinopril', 'Alpha Generics Inc', NULL, 'N', 'N', 'LISINOPRIL 20 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    ('00002000130', 'Zestrilo 10 mg Oral Tablet', 'Zestrilo', 2101, 1, 1, '10', 'mg', 10101, 8101, 4101, 10001, 7001, 5001, '20230115', '1', 'Y', 'N', '0', '00002', '2', '0', '2', '1', '1', '00002-0001-30', 'bottle', 1, 30, 30, '1', 'ZESTRILO 10 MG ORAL TABLET', 'Zestrilo', 'Beta Brands LLC', NULL, 'N', 'Y', 'ZESTRILO 10 MG ORAL TABLET', 'SSTRL MK ORL TBLT'),
    ('00001000350', 'Ibuprofen 200 mg Oral Tablet', 'Ibuprofen', 2002, 1, 1, '200', 'mg', 10003, 8002, 4002, 10003, 7003, 5002, '20230115', '2', 'Y', 'N', '0', '00001', '1', '0', '2', '0', '1', '00001-0003-50', 'bottle', 1, 50, 50, '1', 'IBUPROFEN 200 MG ORAL TABLET', 'Ibuprofen', 'Alpha Generics Inc', NULL, 'N', 'N', 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT'),
    ('00002000260', 'Ibuprex 400 mg Oral Capsule', 'Ibuprex', 2102, 1, 2, '400', 'mg', 10102, 8102, 4102, NULL, 7004, 5002, '20230115', '1', 'Y', 'N', '0', '00002', '1', '0', '1', '1', '1', '00002-0002-60', 'bottle', 1, 60, 60, '1', 'IBUPREX 400 MG ORAL CAPSULE', 'Ibuprex', 'Beta Brands LLC', NULL, 'N', 'N', 'IBUPREX 400 MG ORAL CAPSULE', 'IBPRKS MK ORL KPSL'),
    ('00003000110', 'Acetaminophen 500 mg Oral Tablet', 'Acetaminophen', 2003, 1, 1, '500', 'mg', 10004, 8003, 4003, 10004, 7005, 5003, '20230115', '2', 'Y', 'N', '0', '00003', '1', '0', '2', '0', '1', '00003-0001-10', 'bottle', 1, 100, 100, '1', 'ACETAMINOPHEN 500 MG ORAL TABL', 'Acetaminophen', 'Gamma Pharma Co', NULL, 'N', 'N', 'ACETAMINOPHEN 500 MG ORAL TABLET', 'ASTMNFN MK ORL TBLT'),
    ('00003000210', 'Acetaminophen 1,000 mg/100 mL Intravenous Solution', 'Acetaminophen', 2003, 2, 3, '1,000', 'mg/100 mL', 10005, 8004, 4004, 10005, 7006, 5004, '20230115', '2', 'Y', 'N', '0', '00003', '1', '0', '1', '0', '1', '00003-0002-10', 'vial', 1, 100, 100, '2', 'ACETAMINOPHEN 1,000 MG/100 ML ', 'Acetaminophen', 'Gamma Pharma Co', NULL, 'N', 'N', 'ACETAMINOPHEN 1,000 MG/100 ML INTRAVENOUS SOLUTION', 'ASTMNFN MK ML INTRFNS SLXN'),
    ('00002000320', 'Paracetol 500 mg Oral Tablet', 'Paracetol', 2103, 1, 1, '500', 'mg', 10103, 8103, 4103, 10004, 7005, 5003, '20230115', '1', 'Y', 'N', '0', '00002', '1', '0', '2', '1', '1', '00002-0003-20', 'blister pack', 1, 24, 24, '1', 'PARACETOL 500 MG ORAL TABLET', 'Paracetol', 'Beta Brands LLC', NULL, 'Y', 'N', 'PARACETOL 500 MG ORAL TABLET', 'PRSTL MK ORL TBLT'),
    ('00002000410', 'Oxyceta 5-325 mg Oral Tablet', 'Oxyceta', 2104, 1, 1, '5-325', 'mg', 10104, 8104, 4104, NULL, 7007, 5005, '20230115', '1', 'N', 'N', '0', '00002', '2', '2', '1', '1', '1', '00002-0004-10', 'bottle', 1, 100, 100, '1', 'OXYCETA 5-325 MG ORAL TABLET', 'Oxyceta', 'Beta Brands LLC', '1', 'N', 'N', 'OXYCETA 5-325 MG ORAL TABLET', 'OKSST MK ORL TBLT'),
    ('00003000390', 'Aspirin 81 mg Oral Tablet', 'Aspirin', 2005, 1, 1, '81', 'mg', 10006, 8005, 4005, 10006, 7008, 5006, '20230115', '99', 'Y', 'N', '0', '00003', '1', '0', '2', '0', '1', '00003-0003-90', 'bottle', 1, 90, 90, '1', 'ASPIRIN 81 MG ORAL TABLET', 'Aspirin', 'Gamma Pharma Co', NULL, 'N', 'N', 'ASPIRIN 81 MG ORAL TABLET', 'ASPRN MK ORL TBLT');
INSERT INTO galritix_ingredient (hicseqno, description, baseingredid, statuscode, potentiallyinactivecode, descsearch, altdescsearch) VALUES
    (3001, 'lisinopril', 3001, '0', NULL, 'LISINOPRIL', 'LSNPRL'),
    (3002, 'ibuprofen', 3002, '0', NULL, 'IBUPROFEN', 'IBPRFN'),
    (3003, 'acetaminophen', 3003, '0', NULL, 'ACETAMINOPHEN', 'ASTMNFN'),
    (3004, 'oxycodone hydrochloride', 3005, '0', NULL, 'OXYCODONE HYDROCHLORIDE', 'OKSKTN HTRXLRT'),
    (3005, 'oxycodone', 3005, '0', NULL, 'OXYCODONE', 'OKSKTN'),
    (3006, 'aspirin', 3006, '0', NULL, 'ASPIRIN', 'ASPRN');
INSERT INTO galritix_genericdrug_ingredient (hiclseqno, hicseqno) VALUES
    (1001, 3001),
    (1002, 3002),
    (1003, 3003),
    (1004, 3003),
    (1004, 3004),
    (1005, 3006);

-- == Extended property values ==
INSERT INTO galritix_drugname_value (mnid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (2101, 9101, 1, 'DN-2101-A', 0),
    (2005, 9101, 1, 'DN-2005-A', 0);
INSERT INTO galritix_routeddrug_value (rmid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (4101, 9101, 1, 'RD-4101-A', 0),
    (4004, 9101, 1, 'RD-4004-A', 0);
INSERT INTO galritix_routeddoseformdrug_value (rdfmid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (8101, 9101, 1, 'RDF-8101-A', 0),
    (8004, 9101, 1, 'RDF-8004-A', 0);
INSERT INTO galritix_dispensable_value (medid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (10001, 9101, 1, 'DD-10001-A', 0),
    (10001, 9100, 1, 'Take with a full glass', 1),
    (10001, 9100, 2, 'of water.', 1),
    (10104, 9086, 1, 'Y', 0),
    (10104, 9100, 1, 'May be habit forming.', 1),
    (10101, 9101, 1, 'DD-10101-A', 0);
INSERT INTO galritix_genericdrug_value (hiclseqno, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (1001, 9101, 1, 'GD-1001-A', 0),
    (1004, 9086, 1, 'Y', 0);
INSERT INTO galritix_routedgeneric_value (rtgenid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (5001, 9101, 1, 'RG-5001-A', 0),
    (5004, 9101, 1, 'RG-5004-A', 0);
INSERT INTO galritix_routeddoseformgeneric_value (rtdfgenid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (6001, 9101, 1, 'RDG-6001-A', 0),
    (6005, 9101, 1, 'RDG-6005-A', 0);
INSERT INTO galritix_dispensablegeneric_value (gcnseqno, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (7001, 9101, 1, 'DG-7001-A', 0),
    (7007, 9100, 1, 'Contains an opioid;', 1),
    (7007, 9100, 2, 'keep out of reach of children.', 1);
INSERT INTO galritix_packageddrug_value (pdid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    ('00001000110', 9101, 1, 'SN-0001', 0),
    ('00001000110', 9101, 2, 'SN-0002', 0),
    ('00002000410', 9086, 1, 'Y', 0),
    ('00002000130', 9101, 1, 'SN-0100', 0);

-- == Interoperability object identifier types ==
INSERT INTO galritix_hl7objectidtype (objectidtypeid, description, oid) VALUES
    ('1', 'Drug name identifier (MED_NAME_ID)', '2.16.840.1.999999.1.1'),
    ('3', 'Dispensable drug identifier (MEDID)', '2.16.840.1.999999.1.3'),
    ('6', 'Clinical formulation identifier (GCN_SEQNO)', '2.16.840.1.999999.1.6'),
    ('100', 'National Drug Code (NDC)', '2.16.840.1.999999.1.100'),
    ('104', 'Ingredient identifier (HIC_SEQN)', '2.16.840.1.999999.1.104'),
    ('110', 'Allergen group identifier (DAM_ALRGN_GRP)', '2.16.840.1.999999.1.110');

-- == Jobs 16-21: monographs, disclaimers, counselling messages, label warnings ==
-- Section and version codes of the monograph modules (types 156 and 505 come from the code-table section).
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (75, 'Label Warning Version Code', 'Y', 'N'),
    (157, 'Monograph Reference Category Code', 'Y', 'N'),
    (159, 'Drug-Drug Monograph Section Code (Professional)', 'Y', 'N'),
    (160, 'Drug-Food Monograph Section Code (Professional)', 'Y', 'N'),
    (168, 'Drug-Drug Monograph Section Code (Consumer)', 'Y', 'N'),
    (169, 'Drug-Food Monograph Section Code (Consumer)', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (75, '1', 'Version 1'),
    (75, '2', 'Version 2'),
    (156, 'U', 'Uses'),
    (156, 'S', 'Side Effects'),
    (157, '1', 'Clinical Study'),
    (157, '2', 'Case Report'),
    (159, 'T', 'Title'),
    (159, 'E', 'Clinical Effects'),
    (159, 'M', 'Mechanism'),
    (159, 'R', 'Recommendation'),
    (160, 'T', 'Title'),
    (160, 'E', 'Clinical Effects'),
    (160, 'R', 'Recommendation'),
    (168, 'T', 'Title'),
    (168, 'E', 'What Might Happen'),
    (168, 'R', 'What To Do'),
    (168, 'Z', 'Disclaimer'),
    (169, 'T', 'Title'),
    (169, 'E', 'What Might Happen'),
    (169, 'R', 'What To Do'),
    (169, 'Z', 'Disclaimer'),
    (505, '20', 'Dosing Text');

-- AHFS monographs (XML under db/ahfs), their drugs and classes; 7003 is the general statement of 7002.
INSERT INTO galritix_ahfs_mono (ahfs_mono_id, xml_file, title, searchtitle, phonetictitle, gen_stmt_ind, gen_stmt_id) VALUES
    (7001, 'a007001.xml', 'Lisinopril', 'LISINOPRIL', 'LSNPRL', 0, NULL),
    (7002, 'a007002.xml', 'Ibuprofen', 'IBUPROFEN', 'IBPRFN', 0, 7003),
    (7003, 'a007003.xml', 'Nonsteroidal Anti-inflammatory Agents General Statement', 'NONSTEROIDAL ANTI-INFLAMMATORY AGENTS GENERAL STATEMENT', 'NNSTRTL ANTNFLMTR AJNTS JNRL STTMNT', 1, NULL);
INSERT INTO galritix_ahfs_mono_drug (ahfs_mono_id, drugunivid) VALUES
    (7001, 'GALRITIX.DISPGEN+7001'),
    (7001, 'GALRITIX.DISPGEN+7002'),
    (7002, 'GALRITIX.DISPGEN+7003'),
    (7002, 'GALRITIX.DISPGEN+7004');
INSERT INTO galritix_ahfs_mono_class (ahfs_mono_id, class_id) VALUES
    (7001, '24320400'),
    (7001, '24320000'),
    (7002, '28080400'),
    (7003, '28080400');
INSERT INTO galritix_ahfs_disclaimer (line_seq, line_text) VALUES
    (1, '<disclaimer><para>Sample monograph text, copyright [FDBYEAR]. '),
    (2, 'For professional use only.</para></disclaimer>');

-- Text monographs: drug-drug (DDIM), drug-food (DFIM), patient education (PEM, 0 = no monograph), dosing (DRC).
INSERT INTO galritix_mono_text (module, mono_id, language_id, text_version, line_seq, section_code, format_code, line_text, ref_category) VALUES
    ('DDIM', 7001, 1, 'P', 1, 'T', 0, 'ACE Inhibitors/NSAIDs', NULL),
    ('DDIM', 7001, 1, 'P', 2, 'M', 1, 'NSAIDs may reduce the synthesis of vasodilating prostaglandins.', NULL),
    ('DDIM', 7001, 1, 'P', 3, 'E', 1, 'The antihypertensive effect may be reduced.', '1'),
    ('DDIM', 7001, 1, 'P', 4, 'E', 2, 'Renal function may decline.', '2'),
    ('DDIM', 7001, 1, 'P', 5, 'R', 1, 'Monitor blood pressure.', NULL),
    ('DDIM', 7001, 1, 'C', 1, 'T', 0, 'Blood Pressure Medicines and Pain Relievers', NULL),
    ('DDIM', 7001, 1, 'C', 2, 'E', 1, 'Your blood pressure may not be controlled as well.', NULL),
    ('DDIM', 7001, 1, 'C', 3, 'R', 1, 'Ask your doctor before taking pain relievers.', NULL),
    ('DDIM', 7002, 1, 'P', 1, 'T', 0, 'Aspirin/Ibuprofen', NULL),
    ('DDIM', 7002, 1, 'P', 2, 'E', 1, 'Ibuprofen may blunt the antiplatelet effect of aspirin.', '1'),
    ('DFIM', 7001, 1, 'P', 1, 'T', 0, 'Acetaminophen/Alcohol', NULL),
    ('DFIM', 7001, 1, 'P', 2, 'E', 1, 'Regular alcohol use may increase the risk of liver injury.', NULL),
    ('DFIM', 7001, 1, 'P', 3, 'R', 1, 'Limit alcohol intake.', NULL),
    ('DFIM', 7001, 1, 'C', 1, 'T', 0, 'Acetaminophen and Alcohol', NULL),
    ('DFIM', 7001, 1, 'C', 2, 'R', 1, 'Do not drink alcohol while taking this medicine.', NULL),
    ('DFIM', 7002, 1, 'P', 1, 'T', 0, 'Ibuprofen/Food', NULL),
    ('DFIM', 7002, 1, 'P', 2, 'R', 1, 'Take with food to reduce stomach upset.', NULL),
    ('PEM', 0, 1, 'C', 1, 'T', 0, 'No patient education monograph is available for this drug.', NULL),
    ('PEM', 7001, 1, 'C', 1, 'T', 0, 'LISINOPRIL - ORAL', NULL),
    ('PEM', 7001, 1, 'C', 2, 'U', 1, 'This medicine is used to treat high blood pressure.', NULL),
    ('PEM', 7001, 1, 'C', 3, 'S', 1, 'A dry cough may occur.', NULL),
    ('PEM', 7001, 2, 'C', 1, 'T', 0, 'LISINOPRIL - ORAL (SPANISH)', NULL),
    ('PEM', 7001, 2, 'C', 2, 'U', 1, 'Sample Spanish text on uses.', NULL),
    ('PEM', 7002, 1, 'C', 1, 'T', 0, 'IBUPROFEN - ORAL', NULL),
    ('PEM', 7002, 1, 'C', 2, 'U', 1, 'This medicine relieves pain and fever.', NULL),
    ('DRC', 7001, 1, 'C', 1, '19', 0, 'Lisinopril Renal Dosing', NULL),
    ('DRC', 7001, 1, 'C', 2, '20', 1, 'Reduce the starting dose when creatinine clearance is low.', NULL),
    ('DRC', 7001, 1, 'C', 3, '20', 0, ' Adjust by response.', NULL),
    ('DRC', 7002, 1, 'C', 1, '19', 0, 'Ibuprofen Renal Dosing', NULL),
    ('DRC', 7002, 1, 'C', 2, '20', 1, 'Avoid in severe renal impairment.', NULL);
INSERT INTO galritix_mono_disclaimer (module, language_id, text_version, line_seq, section_code, format_code, line_text) VALUES
    ('General', 1, 'P', 1, 'Z', 0, 'Sample general disclaimer for professionals.'),
    ('General', 1, 'P', 2, 'Z', 1, 'Use clinical judgement.'),
    ('General', 1, 'C', 1, 'Z', 0, 'Sample general disclaimer for consumers.'),
    ('DDIM', 1, 'C', 1, 'Z', 0, 'Sample drug interaction disclaimer.'),
    ('DFIM', 1, 'C', 1, 'Z', 0, 'Sample food interaction disclaimer.'),
    ('PEM', 1, 'C', 1, 'Z', 0, 'Sample patient education disclaimer.'),
    ('PEM', 2, 'C', 1, 'Z', 0, 'Sample Spanish disclaimer.');

-- Patient counselling messages and label warnings, linked to dispensable generics
-- (7001 lisinopril 10 mg, 7003 ibuprofen 200 mg); a dispensable drug uses its generic's links.
INSERT INTO galritix_cmm (cmm_id, language_id, prof_msg1, prof_msg2, pat_msg1, pat_msg2) VALUES
    (7001, 1, 'Counsel on dizziness at the start of therapy.', NULL, 'This medicine may make you dizzy at first.', 'Stand up slowly.'),
    (7001, 2, 'Sample Spanish professional message.', NULL, 'Sample Spanish patient message.', NULL),
    (7002, 1, 'Counsel on dry cough.', NULL, 'Tell your doctor if a dry cough develops.', NULL),
    (7003, 1, 'Counsel to take with food.', NULL, 'Take this medicine with food or milk.', NULL);
INSERT INTO galritix_cmm_drug_link (drugunivid, language_id, cmm_id, priority) VALUES
    ('GALRITIX.DISPGEN+7001', 1, 7001, 1),
    ('GALRITIX.DISPGEN+7001', 1, 7002, 2),
    ('GALRITIX.DISPGEN+7001', 2, 7001, 1),
    ('GALRITIX.DISPGEN+7003', 1, 7003, 1);
INSERT INTO galritix_lblw (lblw_id, language_id, line_seq, warning_text) VALUES
    ('7001', 1, 1, 'Take with food.'),
    ('7001', 2, 1, 'Sample Spanish label warning.'),
    ('7002', 1, 1, 'May cause drowsiness. '),
    ('7002', 1, 2, 'Alcohol may intensify this effect.'),
    ('7003', 1, 1, 'Do not take with potassium supplements.');
INSERT INTO galritix_lblw_drug_link (drugunivid, lblw_id, priority) VALUES
    ('GALRITIX.DISPGEN+7003', '7001', 1),
    ('GALRITIX.DISPGEN+7003', '7002', 2),
    ('GALRITIX.DISPGEN+7001', '7003', 1);
INSERT INTO galritix_lblw_vendor (lblw_id, version_code, vendor_code) VALUES
    ('7001', '1', 'A07'),
    ('7001', '2', 'B12'),
    ('7002', '1', 'C03');

-- == APIShared: clinical code tables ==
INSERT INTO galritix_master_unit (unit_id, description, unit_type_code, dose_unit_type_code, conversion_factor, component1_unit_id, component2_unit_id, component3_unit_id, patient_parameter_code, parameter_incorporated_unit_id) VALUES
    (1, 'mg', 1, 1, 1, NULL, NULL, NULL, 0, NULL),
    (2, 'g', 1, 1, 1000, NULL, NULL, NULL, 0, NULL),
    (3, 'mcg', 1, 1, 0.001, NULL, NULL, NULL, 0, NULL),
    (4, 'kg', 1, 0, 1000000, NULL, NULL, NULL, 0, NULL),
    (5, 'lb', 1, 0, 453592.37, NULL, NULL, NULL, 0, NULL),
    (6, 'mL', 2, 1, 1, NULL, NULL, NULL, 0, NULL),
    (7, 'L', 2, 1, 1000, NULL, NULL, NULL, 0, NULL),
    (8, 'each', 3, 2, 1, NULL, NULL, NULL, 0, NULL),
    (9, 'IU', 6, 1, 1, NULL, NULL, NULL, 0, NULL),
    (10, 'tablet', 3, 2, 1, NULL, NULL, NULL, 0, NULL),
    (11, 'capsule', 3, 2, 1, NULL, NULL, NULL, 0, NULL),
    (20, 'minute', 4, 0, 1, NULL, NULL, NULL, 0, NULL),
    (21, 'hour', 4, 0, 60, NULL, NULL, NULL, 0, NULL),
    (22, 'day', 4, 0, 1440, NULL, NULL, NULL, 0, NULL),
    (23, 'week', 4, 0, 10080, NULL, NULL, NULL, 0, NULL),
    (24, 'month', 4, 0, 43200, NULL, NULL, NULL, 0, NULL),
    (25, 'year', 4, 0, 525600, NULL, NULL, NULL, 0, NULL),
    (30, 'm2', 5, 0, 1, NULL, NULL, NULL, 0, NULL),
    (31, '1.73 m2', 5, 0, 1.73, NULL, NULL, NULL, 0, NULL),
    (40, 'mg/kg', 9, 1, NULL, 1, 4, NULL, 1, 1),
    (41, 'mg/kg/day', 9, 1, NULL, 1, 4, 22, 1, 42),
    (42, 'mg/day', 9, 1, NULL, 1, 22, NULL, 0, NULL),
    (43, 'mg/m2', 9, 1, NULL, 1, 30, NULL, 2, 1),
    (44, 'mg/m2/day', 9, 1, NULL, 1, 30, 22, 2, 42),
    (45, 'mg/hour', 9, 1, NULL, 1, 21, NULL, 0, NULL),
    (46, 'mg/minute', 9, 1, NULL, 1, 20, NULL, 0, NULL),
    (47, 'mcg/kg/minute', 9, 1, NULL, 3, 4, 20, 1, 48),
    (48, 'mcg/minute', 9, 1, NULL, 3, 20, NULL, 0, NULL),
    (49, 'mcg/day', 9, 1, NULL, 3, 22, NULL, 0, NULL),
    (50, 'g/day', 9, 1, NULL, 2, 22, NULL, 0, NULL),
    (51, 'mL/hour', 9, 1, NULL, 6, 21, NULL, 0, NULL),
    (52, 'mL/day', 9, 1, NULL, 6, 22, NULL, 0, NULL),
    (53, 'tablet/day', 9, 2, NULL, 10, 22, NULL, 0, NULL),
    (54, 'capsule/day', 9, 2, NULL, 11, 22, NULL, 0, NULL),
    (55, 'each/day', 9, 2, NULL, 8, 22, NULL, 0, NULL),
    (56, 'IU/day', 9, 1, NULL, 9, 22, NULL, 0, NULL),
    (57, 'mg/mL', 9, 0, NULL, 1, 6, NULL, 0, NULL),
    (161, 'administrations', 3, 0, 1, NULL, NULL, NULL, 0, NULL),
    (195, 'mL/minute', 9, 1, NULL, 6, 20, NULL, 0, NULL),
    (832, 'mL/minute/1.73 m2', 9, 0, NULL, 6, 20, 31, 2, 195);
INSERT INTO galritix_master_route (route_id, description, continuous_ind) VALUES
    (1, 'oral', 'N'),
    (2, 'intravenous', 'N'),
    (3, 'intravenous infusion', 'Y'),
    (4, 'intramuscular', 'N'),
    (5, 'subcutaneous', 'N'),
    (6, 'topical', 'N');
INSERT INTO galritix_master_dosage_form (dosage_form_id, description) VALUES
    (1, 'tablet'),
    (2, 'capsule'),
    (3, 'solution'),
    (4, 'suspension'),
    (5, 'injection'),
    (6, 'cream');
INSERT INTO galritix_master_dose_type (dose_type_id, description) VALUES
    (1, 'maintenance'),
    (2, 'loading'),
    (3, 'single');
INSERT INTO galritix_master_frequency (frequency_id, description, sig_code, doses_per_day, frequency_amount, frequency_amount_upper, interval_amount, interval_amount_upper, interval_unit_id, alternate_frequency_id) VALUES
    (1, 'once', 'ONCE', 1, 1, 1, NULL, NULL, NULL, NULL),
    (2, 'once daily', 'QD', 1, 1, 1, 1, 1, 22, NULL),
    (3, 'twice daily', 'BID', 2, 2, 2, 1, 1, 22, 8),
    (4, 'three times daily', 'TID', 3, 3, 3, 1, 1, 22, 7),
    (5, 'four times daily', 'QID', 4, 4, 4, 1, 1, 22, 6),
    (6, 'every 6 hours', 'Q6H', 4, 1, 1, 6, 6, 21, 5),
    (7, 'every 8 hours', 'Q8H', 3, 1, 1, 8, 8, 21, 4),
    (8, 'every 12 hours', 'Q12H', 2, 1, 1, 12, 12, 21, 3),
    (9, 'every 4 to 6 hours', 'Q4-6H', 6, 1, 1, 4, 6, 21, NULL),
    (10, 'once weekly', 'QW', 0.142857142857, 1, 1, 1, 1, 23, NULL),
    (97, 'as directed', 'UD', 0, 0, 0, NULL, NULL, NULL, NULL),
    (191, 'as needed', 'PRN', 0, 0, 0, NULL, NULL, NULL, NULL);
INSERT INTO galritix_master_gender (gender_id, description) VALUES
    (1, 'female'),
    (2, 'male'),
    (3, 'not gender specific');
INSERT INTO galritix_master_strength_type (strength_type_id, description) VALUES
    (0, 'not specified'),
    (1, 'base'),
    (2, 'elemental');
INSERT INTO galritix_master_strength_status (strength_status_id, description) VALUES
    (0, 'not specified'),
    (1, 'active'),
    (2, 'inactive');
